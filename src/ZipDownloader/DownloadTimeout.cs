/*
 * Counts down a download's time limit in real time and reports when it runs out; Stop ends the
 * count.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ZipDownloader
{
    public class DownloadTimeout : MonoBehaviour
    {
        [SerializeField]
        private float _seconds = 30f;

        private Coroutine _countdown;

        public event Action OnTimeoutReached;

        public void Init()
        {
            Stop();
            _countdown = StartCoroutine(Countdown());
        }

        public void Stop()
        {
            if (_countdown != null)
            {
                StopCoroutine(_countdown);
                _countdown = null;
            }
        }

        private IEnumerator Countdown()
        {
            yield return new WaitForSecondsRealtime(_seconds);
            _countdown = null;
            OnTimeoutReached?.Invoke();
        }
    }
}
