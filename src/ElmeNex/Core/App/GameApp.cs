/*
 * The app: collects the addons on its GameObject and children, configures and initializes them
 * ring by ring, loads its config and then reports ready. It owns the user and runs the game's
 * loads, new games and saves through the configured serializer, reporting each through its
 * events; a load that settled a conflict between two installs saves the chosen game back to both
 * sides. An altered crypted value marks the current user (during a load, the user being loaded)
 * and is reported as a hacker. The config is kept on the device only, in its own context next to
 * the game save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Addons;
using ElmeNex.Core.App.Config;
using ElmeNex.Core.Config;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Conflict;
using ElmeNex.Core.Debug;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.Events;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Core.App
{
    [DisallowMultipleComponent]
    public class GameApp : PersistentSingleton<GameApp>
    {
        private const string USER_KEY = "User";
        private const string CONFIG_KEY = "Config";

        [Serializable]
        public class BoolEvent : UnityEvent<bool> { }

        #region Settings
        /// <summary>
        /// Type names are looked up in every loaded assembly.
        /// </summary>
        public string AppConfigType = "HeadSoccerConfig";
        public string UserDataType = "HeadSoccerUser";

        /// <summary>
        /// Context of the game save (the file name of the file back ends); the config goes to
        /// "&lt;ContextName&gt;Config" through ConfigSerializerName.
        /// </summary>
        public string ContextName = "HeadSoccer";
        public string SerializerName = "Dual";
        public string ConfigSerializerName = "BinaryStream";

        /// <summary>
        /// Resolves loads from a two-sided serializer; a type outside this assembly needs its
        /// assembly name too ("Type, Assembly").
        /// </summary>
        public string ConflictResolverType = "SaveConflictSolver";
        #endregion

        #region Events
        public UnityEvent OnAppReadyEvent = new UnityEvent();
        public BoolEvent OnGameLoadedEvent = new BoolEvent();
        public UnityEvent OnGameNewEvent = new UnityEvent();
        public BoolEvent OnGameSavedEvent = new BoolEvent();
        public UnityEvent OnHackerEvent = new UnityEvent();
        #endregion

        private List<Addon> m_addons;

        /// <summary>
        /// The user a load is reading, whom the game goes on with; null outside a load.
        /// </summary>
        private UserData m_loadingUser;

        public SaveGameAppConfig AppConfig { get; private set; }

        public UserManager UserMgr { get; private set; }

        public GameEnvironment Environment { get; private set; }

        public bool IsShuttingDown { get; private set; }

        private List<Addon> Addons
        {
            get { return m_addons ?? (m_addons = GetComponentsInChildren<Addon>(true).ToList()); }
        }

        private string ConfigContext
        {
            get { return ContextName + "Config"; }
        }

        #region MonoBehaviour
        private void Awake()
        {
            Logger.OnLogInfo += UnityEngine.Debug.Log;
            Logger.OnLogWarning += UnityEngine.Debug.LogWarning;
            Logger.OnLogError += UnityEngine.Debug.LogError;
            ICryptedData.OnHacked += OnHacked;
        }

        private void Start()
        {
            StartCoroutine(Boot());
        }

        private void OnApplicationQuit()
        {
            IsShuttingDown = true;
            foreach (Addon addon in Addons.Where(a => a.IsInitialized).OrderByDescending(a => a.Ring))
            {
                addon.Deinitialize();
            }
        }

        protected override void OnDestroy()
        {
            Logger.OnLogInfo -= UnityEngine.Debug.Log;
            Logger.OnLogWarning -= UnityEngine.Debug.LogWarning;
            Logger.OnLogError -= UnityEngine.Debug.LogError;
            ICryptedData.OnHacked -= OnHacked;
            base.OnDestroy();
        }
        #endregion

        #region Addons
        /// <summary>
        /// The addon of type T with that name; several addons may share a name ("Facebook" names
        /// the backend, the login and the social addon).
        /// </summary>
        public T GetAddon<T>(string addonName) where T : class
        {
            return Addons.FirstOrDefault(a => a is T && a.AddonName == addonName) as T;
        }

        public IEnumerable<T> GetAddons<T>() where T : class
        {
            return Addons.OfType<T>();
        }

        /// <summary>
        /// The capabilities the serializer addon of that name set up, or null.
        /// </summary>
        public DataSerializerCapa GetOverrideCAPA(string addonName)
        {
            SerializerBackendAddon addon = GetAddon<SerializerBackendAddon>(addonName);
            return addon != null ? addon.OverrideCAPA : null;
        }
        #endregion

        #region Game
        public void RequestLoadGame(Dictionary<string, object> parameters)
        {
            StartCoroutine(LoadGame(parameters));
        }

        /// <summary>
        /// Starts a new user; with parameters the new game is then saved with them.
        /// </summary>
        public void RequestNewGame(Dictionary<string, object> parameters = null)
        {
            UserMgr.AddNewUser(false);
            OnGameNewEvent.Invoke();

            if (parameters != null)
            {
                RequestSaveGame(parameters);
            }
        }

        public void RequestSaveGame(Dictionary<string, object> parameters)
        {
            StartCoroutine(SaveGame(parameters));
        }
        #endregion

        private IEnumerator Boot()
        {
            MainGameConfig mainConfig = GetComponent<MainGameConfig>();
            if (mainConfig != null)
            {
                Environment = mainConfig.Environment;
                Logger.CurrentLogLevel = mainConfig.LogLevel;
            }

            AppConfig = (SaveGameAppConfig)Activator.CreateInstance(FindType(AppConfigType));
            UserMgr = new UserManager(FindType(UserDataType));

            m_addons = null;
            foreach (Addon addon in Addons)
            {
                addon.SetConfiguration();
            }

            foreach (IGrouping<int, Addon> ring in Addons.Where(a => a.InitializeOnLoad).GroupBy(a => a.Ring).OrderBy(g => g.Key))
            {
                foreach (Coroutine initialization in ring.Select(a => StartCoroutine(a.Initialize())).ToList())
                {
                    yield return initialization;
                }
            }

            DataContainer config = AppConfig;
            DataSerializerReader reader = null;
            try
            {
                reader = DataSerializerFactory.CreateReader(ConfigSerializerName, null, GetOverrideCAPA(ConfigSerializerName));
                DataContainerFactory.Deserialize(reader, ConfigContext, CONFIG_KEY, ref config);
            }
            catch (Exception e)
            {
                Logger.LogInfo(LogLevel.INFO, "[GameApp] - Boot: New config ({0})", e.Message);
            }

            if (reader != null)
            {
                yield return StartCoroutine(reader.Close());
            }

            if (string.IsNullOrEmpty(AppConfig.InstallID))
            {
                AppConfig.InstallID = ShortGuid.NewGuid().ToString();
            }

            // A load drops the configs of addons the save did not know yet; they are kept.
            foreach (Addon addon in Addons.Where(a => a.AddonConfig != null))
            {
                AppConfig.AddAddonConfig(addon.AddonName, addon.AddonConfig);
            }

            OnAppReadyEvent.Invoke();
        }

        private IEnumerator LoadGame(Dictionary<string, object> parameters)
        {
            DataSerializerReader reader = null;
            ConflictResolver resolver = null;
            try
            {
                reader = DataSerializerFactory.CreateReader(SerializerName, parameters, GetOverrideCAPA(SerializerName));
                if (reader.Implementation.CanResolveConflict)
                {
                    resolver = reader.ResolveConflict(ConflictResolverType, ContextName, USER_KEY, parameters);
                }
            }
            catch (Exception e)
            {
                Logger.LogError("[GameApp] - LoadGame: {0}", e.Message);
            }

            if (resolver != null)
            {
                yield return new WaitUntil(() => resolver.IsResolved);
            }

            UserData user = null;
            if (reader != null)
            {
                try
                {
                    DataContainer data = m_loadingUser = UserMgr.CreateUser();
                    if (DataContainerFactory.Deserialize(reader, ContextName, USER_KEY, ref data))
                    {
                        user = (UserData)data;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogWarning("[GameApp] - LoadGame: Unable to load the game: {0}", e.Message);
                }
                m_loadingUser = null;

                yield return StartCoroutine(reader.Close());
            }

            if (user != null)
            {
                UserMgr.SetUser(user);
                if (resolver != null)
                {
                    resolver.AllowMerge(UserMgr);
                }
            }

            OnGameLoadedEvent.Invoke(user != null);

            if (user != null && resolver != null && resolver.BetweenInstalls)
            {
                RequestSaveGame(parameters);
            }
        }

        private IEnumerator SaveGame(Dictionary<string, object> parameters)
        {
            bool saved = false;
            DataSerializerWriter writer = null;
            try
            {
                writer = DataSerializerFactory.CreateWriter(SerializerName, parameters, GetOverrideCAPA(SerializerName));
                saved = UserMgr.GetCurrentUser != null && DataContainerFactory.Serialize(writer, ContextName, USER_KEY, UserMgr.GetCurrentUser);
            }
            catch (Exception e)
            {
                Logger.LogError("[GameApp] - SaveGame: {0}", e.Message);
            }

            if (writer != null)
            {
                yield return StartCoroutine(writer.Close());
            }

            AppConfig.ShouldHasSave |= saved;
            yield return StartCoroutine(SaveConfig());

            OnGameSavedEvent.Invoke(saved);
        }

        private IEnumerator SaveConfig()
        {
            DataSerializerWriter writer = null;
            try
            {
                writer = DataSerializerFactory.CreateWriter(ConfigSerializerName, null, GetOverrideCAPA(ConfigSerializerName));
                DataContainerFactory.Serialize(writer, ConfigContext, CONFIG_KEY, AppConfig);
            }
            catch (Exception e)
            {
                Logger.LogError("[GameApp] - SaveConfig: {0}", e.Message);
            }

            if (writer != null)
            {
                yield return StartCoroutine(writer.Close());
            }
        }

        private void OnHacked()
        {
            UserData user = m_loadingUser ?? (UserMgr != null ? UserMgr.GetCurrentUser : null);
            if (user != null)
            {
                user.MarkHacker();
            }
            OnHackerEvent.Invoke();
        }

        private static Type FindType(string typeName)
        {
            return Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
        }
    }
}
