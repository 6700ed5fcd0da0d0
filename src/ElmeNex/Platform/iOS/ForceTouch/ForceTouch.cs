/*
 * Turns the pressure of a single iOS touch into force-touch events. Awake builds a low-pass filter
 * over touch 0's pressure when the device supports pressure, and otherwise fires the disable
 * event. Each Update runs a small state machine. m_touchStarted marks a single touch seen from
 * Began, m_started marks that Start has fired, and m_touchDuration counts seconds since Began. A
 * second finger, or no finger at all, closes an active press.
 */
using UnityEngine;

namespace ElmeNex.Platform.iOS.ForceTouch
{
    public class ForceTouch : MonoBehaviour
    {
        #region Serialize
        [System.Serializable]
        public class ForceTouchDisable : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class ForceTouchStart : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class ForceTouchInProgress : UnityEngine.Events.UnityEvent<float, float, bool> { }
        [System.Serializable]
        public class ForceTouchEnd : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class ForceTouchCancel : UnityEngine.Events.UnityEvent { }
        #endregion

        public ForceTouchDisable OnForceTouchDisableEvent = new ForceTouchDisable();
        public ForceTouchStart OnForceTouchStartEvent = new ForceTouchStart();
        public ForceTouchInProgress OnForceTouchInProgressEvent = new ForceTouchInProgress();
        public ForceTouchEnd OnForceTouchEndEvent = new ForceTouchEnd();
        public ForceTouchCancel OnForceTouchCancelEvent = new ForceTouchCancel();

        /// <summary>
        /// Read only in Awake as the filter length; 3 makes each reading the mean of the last three
        /// samples.
        /// </summary>
        public int NumStartValues = 3;

        #region Thresshold
        [Range(0f, 100f)]
        public int MinimunThresshold = 20;
        [Range(0f, 1f)]
        public float MinimumPosition = 0.02f;
        [Range(0f, 6f)]
        public float MinimunDelay = 2f;
        #endregion

        private LowPassFloatFilter m_presure;
        private bool m_touchStarted;
        private bool m_started;

        private float m_touchDuration;

        public bool IsTouchPressureEnabled { get { return Input.touchPressureSupported; } }

        /// <summary>
        /// Returns -1 when pressure is unsupported; otherwise each read pulls a new sample into the
        /// filter, so reading it also shifts the average Update sees.
        /// </summary>
        public float Value { get { return (m_presure == null ? -1f : m_presure.LowPassValue()); } }

        #region MonoBehaviour
        private void Awake()
        {
            if (IsTouchPressureEnabled)
            {
                // Samples only touch 0 and yields 0 when no finger is down, so the seed values
                // taken here in Awake are zeros when no finger is down.
                m_presure = new LowPassFloatFilter(() =>
                {
                    if (Input.touchCount > 0)
                    {
                        return Input.GetTouch(0).pressure;
                    }

                    return 0.0f;

                }, NumStartValues);
            }
            else
            {
                m_presure = null;
                OnForceTouchDisableEvent.Invoke();
            }
        }

        private void Update()
        {
            if (!IsTouchPressureEnabled)
            {
                return;
            }

            int tCount = Input.touchCount;
            if (tCount == 1)
            {
                Touch t = Input.GetTouch(0);
                var touchPhase = t.phase;
                // Began only arms tracking and resets the duration; it takes no pressure sample,
                // and the filter keeps samples from earlier touches until they roll out.
                if(touchPhase == TouchPhase.Began)
                {
                    m_touchStarted = true;
                    m_touchDuration = 0.0f;
                }
                else if (touchPhase == TouchPhase.Ended)
                {
                    // End fires only if the press already raised Start; a shorter touch just
                    // clears the flag.
                    if (m_touchStarted)
                    {
                        m_touchStarted = false;

                        if (m_started)
                        {
                            m_started = false;
                            OnForceTouchEndEvent.Invoke();
                        }
                    }
                }
                else if (touchPhase == TouchPhase.Canceled)
                {
                    if (m_touchStarted)
                    {
                        m_touchStarted = false;

                        if (m_started)
                        {
                            m_started = false;
                            OnForceTouchCancelEvent.Invoke();
                        }
                    }
                }
                else
                {
                    m_touchDuration += t.deltaTime;

                    bool haveStopped = touchPhase == TouchPhase.Stationary;

                    if (touchPhase == TouchPhase.Moved)
                    {
                        if (t.deltaPosition.magnitude <= MinimumPosition)
                        {
                            haveStopped = true;
                        }
                    }

                    // Ratio of filtered pressure to the device maximum; for example, 3.0 / 6.0
                    // gives 0.5.
                    float percent = m_presure.LowPassValue() / t.maximumPossiblePressure;

                    if (percent * 100f >= MinimunThresshold && m_touchDuration >= MinimunDelay)
                    {
                        // The first qualifying frame fires only Start; progress events begin the
                        // following frame with the ratio, the seconds held and whether the finger
                        // stopped.
                        if (!m_started)
                        {
                            m_started = true;
                            OnForceTouchStartEvent.Invoke();
                        }
                        else
                        {
                            OnForceTouchInProgressEvent.Invoke(percent, m_touchDuration, haveStopped);
                        }
                    }
                }
            }
            else if (tCount > 1)
            {
                m_touchStarted = false;
                if (m_started)
                {
                    OnForceTouchCancelEvent.Invoke();
                    m_started = false;
                }
            }
            else
            {
                // No finger down this frame ends an active press, which covers frames where the
                // Ended phase itself was not seen.
                if (m_touchStarted)
                {
                    if (m_started)
                    {
                        OnForceTouchEndEvent.Invoke();
                        m_started = false;
                    }

                    m_touchStarted = false;
                }
            }
        }
        #endregion
    }
}
