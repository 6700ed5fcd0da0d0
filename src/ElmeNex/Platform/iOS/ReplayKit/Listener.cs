/*
 * Exposes iOS screen-recording availability changes as a Unity event, receiving the new value as a
 * string on a game object forced to a fixed name.
 */
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Platform.iOS.ReplayKit
{
    public class Listener : MonoBehaviour
    {
        [System.Serializable]
        public class ChangeAvailability : UnityEngine.Events.UnityEvent<bool> { }

        public ChangeAvailability OnChangeAvailabilityEvent = new ChangeAvailability();

        #region Monobehaviour
        private void Awake()
        {
            if (!this.gameObject.name.Equals("ReplayKitListener"))
            {
                Logger.LogError("<color=red>[ReplayKitListener] - Awake[]:</color> This object don´t have the proper name, fixing! ({0} => ReplayKitListener)", this.gameObject.name);
            }
            
            this.gameObject.name = "ReplayKitListener";       
        }
        #endregion

        #region Native delegates
        public void ScreenRecorderDidChangeAvailability(string newValue)
        {
            // Only the exact string YES gives true; any other value, including lowercase, gives
            // false, and a null value throws.
            OnChangeAvailabilityEvent.Invoke(newValue.Equals("YES"));
        }
        #endregion
    }
}
