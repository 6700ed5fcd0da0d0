/*
 * Base of the login addons: requests are checked and handed to the platform's Impl methods, and
 * the platform reports logins, logouts and changes of its user data through the events. Its
 * backend is the backend addon of the same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.Addons.Interfaces.Login;
using ElmeNex.Core.Debug;
using ElmeNex.Core.SaveGame.Data;
using UnityEngine.Events;

namespace ElmeNex.Core.Addons
{
    /// <summary>
    /// Each request method calls its Impl only after the data passes IsValid. Platforms override
    /// the Impl and Build methods, and report their results by invoking the three events.
    /// </summary>
    public abstract class LoginAddon : Addon, ILoginAddon
    {
        #region Events
        /// <summary>
        /// Params starts as an empty dictionary, so listeners can read it without a null check.
        /// </summary>
        public class OnLoginData : OnData
        {
            public string UserId;
            public Dictionary<string, object> Params = new Dictionary<string, object>();

            public OnLoginData(Addon owner) : base(owner) { }
        }

        public class OnLogoutData : OnData
        {
            public string UserId;

            public OnLogoutData(Addon owner) : base(owner) { }
        }

        /// <summary>
        /// ChangedProperties starts empty. A platform lists in it the properties of UserData that
        /// changed.
        /// </summary>
        public class OnUpdatedUserData : OnData
        {
            public AddonUserData UserData;
            public List<string> ChangedProperties = new List<string>();

            public OnUpdatedUserData(Addon owner) : base(owner) { }
        }

        /// <summary>
        /// Each UnityEvent gets a concrete [Serializable] subclass because Unity cannot serialize
        /// or show a generic UnityEvent in the inspector.
        /// </summary>
        [Serializable]
        public class LoginEvent : UnityEvent<OnLoginData> { }

        [Serializable]
        public class UpdatedUserDataEvent : UnityEvent<OnUpdatedUserData> { }

        [Serializable]
        public class LogoutEvent : UnityEvent<OnLogoutData> { }

        public LoginEvent OnLoginEvent = new LoginEvent();
        public UpdatedUserDataEvent OnUpdatedUserDataEvent = new UpdatedUserDataEvent();
        public LogoutEvent OnLogoutEvent = new LogoutEvent();
        #endregion

        /// <summary>
        /// Log in by itself once the app is ready.
        /// </summary>
        public bool AutoLogin;

        /// <summary>
        /// This stays null until InitializeImpl runs. It also stays null when no IBackendAddon has
        /// the same AddonName.
        /// </summary>
        protected IBackendAddon m_backend;

        public override string AddonName
        {
            // The result is the class name with every "LoginAddon" removed, so FacebookLoginAddon
            // gives "Facebook". GetBackEndAddon and GameApp.GetAddon look addons up by this name.
            get { return GetType().Name.Replace("LoginAddon", string.Empty); }
        }

        public override int Ring
        {
            // Addon defaults to ring 0 and GameApp starts rings in ascending order, so login
            // addons initialize after the ring-0 addons have finished.
            get { return 1; }
        }

        public abstract bool IsLogged { get; }

        public abstract ICreateUserData BuildCreateUserData();
        public abstract ILoginData BuildLoginData();
        public abstract ILogoutData BuildLogoutData();

        public bool RequestCreateUserAndLogin(ICreateUserData data)
        {
            // The && short-circuits, so the Impl never sees invalid data. A false result means
            // either that the data was rejected or that the Impl refused the request.
            return IsValid(data) && RequestCreateUserAndLoginImpl(data);
        }

        public bool RequestLogin(ILoginData data)
        {
            return IsValid(data) && RequestLoginImpl(data);
        }

        public bool RequestLogout(ILogoutData data)
        {
            return IsValid(data) && RequestLogoutImpl(data);
        }

        protected abstract bool RequestCreateUserAndLoginImpl(ICreateUserData data);
        protected abstract bool RequestLoginImpl(ILoginData data);
        protected abstract bool RequestLogoutImpl(ILogoutData data);

        /// <summary>
        /// A subclass that overrides this without running the base coroutine leaves m_backend null.
        /// </summary>
        protected override IEnumerator InitializeImpl()
        {
            m_backend = GetBackEndAddon();
            yield break;
        }

        private bool IsValid(Interfaces.Op.IOpData data)
        {
            // Null is tested first, so IsValid is never called on a null reference.
            if (data == null || !data.IsValid())
            {
                Logger.LogError("[LoginAddon] - {0}: The request data is not valid", AddonName);
                return false;
            }
            return true;
        }
    }
}
