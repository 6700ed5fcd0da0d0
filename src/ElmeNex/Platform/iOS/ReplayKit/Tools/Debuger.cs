/*
 * Holds two inspector debug fields but destroys its own game object in Awake, so it is removed as
 * soon as it wakes.
 */
using UnityEngine;

using ElmeNex.Platform.iOS.ReplayKit;

namespace ElmeNex.Platform.iOS.ReplayKit.Tools
{
    public class Debuger : MonoBehaviour
    {
        #region Public members
        #region Debug
        public bool IsAvailable;
        public string LastError = string.Empty;
        #endregion
        #endregion
        #region MonoBehaviour
        private void Awake()
        {
            Destroy(this.gameObject);
        }
        #endregion
    }
}
