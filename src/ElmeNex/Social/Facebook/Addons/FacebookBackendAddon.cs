/*
 * Sets up the Facebook SDK as a backend add-on. InitializeImpl requires Config, creates a
 * FacebookManager, subscribes to its init and hide-Unity events, and registers the Facebook
 * user-data type. It then starts SDK init with the settings for the current environment and yields
 * each frame until OnFacebookInit sets m_initIsDone. OnFacebookInit stores success in
 * IsInitialized, and OnHideUnity pauses or resumes game time when the SDK hides or shows the game.
 * Resuming from an app pause runs init again on an already initialized manager.
 */
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.App;
using ElmeNex.Core.Config;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;
using ElmeNex.Social.Facebook.Config;
using ElmeNex.Social.Facebook.Integration;
using ElmeNex.Social.Facebook.SaveGame.Data;
using System;
using System.Collections;
using UnityEngine;

namespace ElmeNex.Social.Facebook.Addons
{
    [DisallowMultipleComponent]
    public sealed class FacebookBackendAddon : Core.Addons.BackendAddon
    {
        /// <summary>
        /// Add-on token that other code uses to find this add-on and to identify Facebook login
        /// events.
        /// </summary>
        public static string FACEBOOK_TOKEN = "Facebook";

        public FacebookGameConfig Config;

        public FacebookManager FacebookManager { get; private set; }

        /// <summary>
        /// Cleared at the start of InitializeImpl and set by OnFacebookInit whether init succeeded
        /// or not, so the wait loop also ends on failure.
        /// </summary>
        bool m_initIsDone;

        #region Methods

        internal Coroutine WaitForUnityCanvas()
        {
            return null;
        }

        protected override void AwakeImpl()
        {
        }

        protected override AddonConfig CreateAddonConfig()
        {
            return new Facebook.Addons.Config.FacebookAddonConfig();
        }

        protected override IEnumerator InitializeImpl()
        {
            m_initIsDone = false;
            // A missing config throws and ends the initialization coroutine before any SDK call.
            if (Config == null)
            {
                throw new Exception("[FacebookBackendAddon] - InitializeImpl : WARNING!! - Unable to grab the Config!");
            }

            FacebookManager = new FacebookManager(this);
            if (FacebookManager != null)
            {
                FacebookManager.OnInitializedEvent += OnFacebookInit;
                FacebookManager.OnHideUnityEvent += OnHideUnity;

                Debug.LogFormat("[FacebookBackendAddon] - InitializeImpl: Initializing FB SDK");
                PlugableUserData.RegisterAddonUserData(typeof(FacebookAddonUserData));

                // Config.Environments must contain the current environment, or the lookup throws.
                FacebookManager.Init(Config.Environments[GetCurrentEnvironment]);

                // Polling once per frame keeps the coroutine pending until the SDK callback
                // arrives; if the callback never fires, initialization never completes.
                while (!m_initIsDone)
                {
                    yield return null;
                }
            }
            else
            {
                Debug.LogErrorFormat("[FacebookBackendAddon] - InitializeImpl: Unable to create the FacebookManager");
                IsInitialized = false;
            }
        }

        /// <summary>
        /// Unsubscribing before the manager reference is dropped stops its callbacks from reaching
        /// this add-on afterwards.
        /// </summary>
        protected override void DeinitializedImpl()
        {
            if (FacebookManager != null)
            {
                FacebookManager.OnInitializedEvent -= OnFacebookInit;
                FacebookManager.OnHideUnityEvent -= OnHideUnity;
                FacebookManager = null;
            }
        }

        private void OnFacebookInit(bool success)
        {
            Debug.LogFormat("[FacebookBackendAddon] - OnFacebookInit: {0}", success);
            if (!success)
            {
                Debug.LogWarningFormat("[FacebookBackendAddon] OnFacebookInit: Facebook Init failed!!!");
                var url = Application.absoluteURL;
                var isDevelopmentBuild = false;
                // The development check runs only in debug builds outside the editor, where an
                // empty URL or a localhost or file URL marks a local build; it changes only which
                // message is logged.
                if (Debug.isDebugBuild && !Application.isEditor)
                {
                    if (string.IsNullOrEmpty(url) || url.StartsWith("http://localhost") || url.StartsWith("file:///"))
                    {
                        Debug.LogErrorFormat("[FacebookBackendAddon] - OnFacebookInit: Facebook init failed! Development build detected! Moving on...");
                        isDevelopmentBuild = true;
                    }
                }

                if (!isDevelopmentBuild)
                {
                    Debug.LogWarningFormat("[FacebookBackendAddon] - OnFacebookInit: Failed to init facebook! Retrying...");
                }
            }

            m_initIsDone = true;

            IsInitialized = success;
        }

        private void OnHideUnity(bool _isUnityVisible)
        {
            Debug.LogFormat("[FacebookBackendAddon] - OnHideUnity: Unity hide status changed: isUnityVisible = {0}", _isUnityVisible);
            // A Time.timeScale of 0 freezes time-scaled updates while the game is hidden; 1
            // restores normal speed.
            if (!_isUnityVisible)
            {
                // Pause the game - we will need to hide.
                Time.timeScale = 0;
            }
            else
            {
                // Resume the game - we're getting focus again.
                Time.timeScale = 1;
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // The nested checks run SDK init again only when the app is not shutting down, is
            // resuming (pauseStatus false), and Facebook init succeeded before.
            if(!Singleton<GameApp>.Instance.IsShuttingDown)
            if (!pauseStatus)
            {
                if (IsInitialized && FacebookManager != null)
                {
                FacebookManager.Init(Config.Environments[GetCurrentEnvironment]);
                }
            }
        }

        #endregion
    }
}
