/*
 * Declares a PersistentSingleton component whose Awake does nothing, so any behaviour it has comes
 * from that base class.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
    public class SocialGaming : PersistentSingleton<MonoBehaviour>
    {
        #region Private API

        private void Awake ()
        {
            
		}
        #endregion

    }
}
