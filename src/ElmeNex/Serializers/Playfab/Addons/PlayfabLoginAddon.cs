/*
 * Connects the shared login addon contract to the PlayFab client. After base initialization, it
 * takes the helper from the required backend component and subscribes to the helper's login,
 * logout and login-error events. On login, it first fetches user data. Then it registers the
 * serializer reader and writer types with the factory and raises its own login event with the
 * PlayFab ID. Logout unregisters those types and raises the logout event. The three request
 * overrides return false unless a subclass replaces them.
 */
using System.Collections;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;
using ElmeNex.Serializers.Playfab.Data.Serialization.Playfab;
using PlayFab;
using UnityEngine;
using UnityEngine.Networking;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Addons;
using ElmeNex.Core.Addons.Interfaces.Login;
using ElmeNex.Serializers.Playfab.Addons.Data;
using ElmeNex.Serializers.Playfab.Utils;
using Logger = ElmeNex.Core.Debug.Logger;


namespace ElmeNex.Serializers.Playfab.Addons
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(PlayfabSerializerBackendAddon))]
    public abstract class PlayfabLoginAddon : LoginAddon
    {
        protected OnLoginData m_fbLoginData = null;
        protected PlayfabHelper m_playfabHelper = null;

#region Variables

        private PlayfabSerializerBackendAddon backend = null;

#endregion

#region Properties

        /// <summary>
        /// Reads the PlayFab client SDK's own login state, so it stays correct even if no login
        /// event was handled.
        /// </summary>
        public override bool IsLogged { get { return PlayFabClientAPI.IsClientLoggedIn(); } }
        public override string AddonName { get { return PlayfabSerializerBackendAddon.PLAYFAB_TOKEN; } }

#endregion

        //LOGIN
        public override ICreateUserData BuildCreateUserData() { return new CreateUserData(); }
        public override ILoginData BuildLoginData() { return new LoginData(); }
        public override ILogoutData BuildLogoutData() { return new LogoutData(); }

        protected override void AwakeImpl()
        {

        }

        protected override IEnumerator InitializeImpl()
        {
            yield return StartCoroutine(base.InitializeImpl());

            // The as-cast yields null if the base did not set m_backend to a
            // PlayfabSerializerBackendAddon.
            backend = m_backend as PlayfabSerializerBackendAddon;
            m_playfabHelper = backend.PlayfabHelper;
            if (m_playfabHelper != null)
            {
                m_playfabHelper.OnLoginEvent.AddListener(OnLoginEventHandler);
                m_playfabHelper.OnLogoutEvent.AddListener(OnLogoutEventHandler);
                m_playfabHelper.OnLoginErrorEvent.AddListener(OnLoginErrorEventHandler);
            }
            else
            {
                Logger.LogWarning("No puedo obtener el helper");
            }
            // This is set even when the helper is missing; in that case no PlayFab events reach
            // this addon.
            IsInitialized = true;
        }

        protected override void DeinitializedImpl()
        {
            GameApp gameApp = Singleton<GameApp>.Instance;
            // Listeners are removed only while the GameApp singleton still exists. Nulling the
            // helper makes a repeated call do nothing.
            if (gameApp != null && m_playfabHelper != null)
            {
                m_playfabHelper.OnLogoutEvent.RemoveListener(OnLogoutEventHandler);
                m_playfabHelper.OnLoginEvent.RemoveListener(OnLoginEventHandler);
                m_playfabHelper.OnLoginErrorEvent.RemoveListener(OnLoginErrorEventHandler);
                m_playfabHelper = null;
            }
        }

        protected override bool RequestCreateUserAndLoginImpl(ICreateUserData data)
        {
            return false;
        }

        protected override bool RequestLoginImpl(ILoginData data)
        {
            return false;
        }

        protected override bool RequestLogoutImpl(ILogoutData data)
        {
            return false;
        }

        //Handlers
        private void OnLoginEventHandler(string playfabID)
        {
            // The login event is forwarded only after the user-data request calls back; the
            // returned player data is not read here.
            this.backend.PlayfabHelper.GetUserData(
                (PlayfabPlayerData playerData) =>
                {
                    // The serializer types are registered before the event is invoked, so login
                    // listeners can already use them.
                    DataSerializerFactory.RegisterReader(typeof(SerializerReader));
                    DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));

                    OnLoginEvent.Invoke(new OnLoginData(this) { UserId = playfabID });
                });
        }

        private void OnLogoutEventHandler(string playfabID)
        {
            // The serializer types are unregistered before the logout event fires, so listeners
            // see them already removed.
            DataSerializerFactory.UnRegisterReader(typeof(SerializerReader));
            DataSerializerFactory.UnRegisterWriter(typeof(SerializerWriter));

            OnLogoutEvent.Invoke(new OnLogoutData(this) { UserId = playfabID });
        }

        private void OnLoginErrorEventHandler(string error)
        {
            Logger.LogError(string.Format("[PlayfabFacebookLoginAddon] - OnLoginErrorEventHandler : {0}", error));
        }
    }
}
