/*
 * Links Facebook sign-in to the PlayFab login. After base initialization it listens for the
 * app-ready event, and then, if AutoLogin is set, subscribes to the Facebook login add-on's login
 * and logout events. A Facebook login that carries a user id forwards the Facebook access token to
 * the PlayFab helper. On deinitialization the app-ready listener is removed before the base
 * cleanup runs.
 */
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using ElmeNex.Social.Facebook.Addons;

using UnityEngine;

namespace ElmeNex.Serializers.Playfab.Addons
{
    [RequireComponent(typeof(FacebookLoginAddon))]
    public sealed class PlayfabFacebookLoginAddon : PlayfabLoginAddon
    {

        protected override IEnumerator InitializeImpl()
        {

            // Base initialization runs to completion first, so the helper used later is set up
            // before any login event can arrive.
            yield return StartCoroutine(base.InitializeImpl());

            var theApp = Singleton<GameApp>.Instance;
            if (theApp != null)
            {
                theApp.OnAppReadyEvent.AddListener(OnAppReadyHandler);
            }
        }

        protected override void DeinitializedImpl()
        {
            var theApp = Singleton<GameApp>.Instance;
            if (theApp != null)
            {
                theApp.OnAppReadyEvent.RemoveListener(OnAppReadyHandler);
            }
            base.DeinitializedImpl();
        }

        void OnAppReadyHandler()
        {
            if (AutoLogin)
            {
                // The Facebook add-on is looked up through the app's add-on registry by its token;
                // if the lookup or the cast gives null, auto login stays inactive.
                var facebookLA = Singleton<GameApp>.Instance.GetAddon<Core.Addons.Interfaces.ILoginAddon>(Social.Facebook.Addons.FacebookBackendAddon.FACEBOOK_TOKEN) as Core.Addons.LoginAddon;
                if (facebookLA != null)
                {
                    facebookLA.OnLoginEvent.AddListener(FacebookLoginCallback);
                    facebookLA.OnLogoutEvent.AddListener(FacebookLogoutCallback);
                }
            }
        }

        void FacebookLoginCallback(Core.Addons.LoginAddon.OnLoginData data)
        {
            m_fbLoginData = data;
            // Only Facebook-platform logins with a non-empty user id trigger the PlayFab call,
            // which reads the token from the "TokenString" entry of the login parameters.
            if (data != null && 
                data.PlatformName.Equals(FacebookBackendAddon.FACEBOOK_TOKEN) && 
                !string.IsNullOrEmpty(data.UserId) && 
                m_fbLoginData != null)
            {
                m_playfabHelper.LoginWithFacebook(m_fbLoginData.Params["TokenString"] as string);
            }
        }

        void FacebookLogoutCallback(Core.Addons.LoginAddon.OnLogoutData data)
        {
            if (m_fbLoginData != null && 
                data.PlatformName.Equals(FacebookBackendAddon.FACEBOOK_TOKEN) &&
                m_fbLoginData.UserId.Equals(data.UserId))
            {
            }
        }

    }
}
