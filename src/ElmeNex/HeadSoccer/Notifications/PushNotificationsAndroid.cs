/*
 * Wraps a Java push-service object reached through Unity's Android bridge and builds it lazily,
 * the first time a register or unregister call arrives. Each public call runs the initialization
 * check, calls into Java with the current activity, sets the user's RegisteredInElmeNexPushService
 * flag on the Blackboard, sends an analytics event and saves. Because IsInitialized stays false
 * after a failed setup, the next public call tries the setup again.
 */
namespace ElmeNex.HeadSoccer.Notifications
{
    using DebugTools;
    using UnityEngine;
    
    /**
     * Android Push Notification Class
     * Implements necesary methods to allow Android with Unity
     * accept and manage PNs
     */
    public class PushNotificationsAndroid
    {
        /*
         * Java intefaces
         */
        private AndroidJavaClass javaUnityPlayer;

        /// <summary>
        /// Activity handed to the Java service on init, register and unregister.
        /// </summary>
        private AndroidJavaObject javaCurrentActivity;

        private AndroidJavaObject PushService;

        /// <summary>
        /// Becomes true only after every setup step has succeeded, so while it is false each public
        /// call retries InitializePushService.
        /// </summary>
        private bool IsInitialized;

        public PushNotificationsAndroid () 
        {
        }

        /*
         * Init Push SDK
         */
        private void InitializePushService ()
        {
            Debugger.LogDebug ("PushNotificationsAndroid - Inicializando Push desde Unity");
            try {
                this.javaUnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
                // The Java init call at 111 needs this activity, so it must be fetched before the
                // service is set up.
                this.javaCurrentActivity = this.javaUnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                this.PushService = new AndroidJavaObject ("com.peltara.headsoccerlaliga.PushService");
                this.PushService.Call ("enableLogging", true);
                this.PushService.Call ("init", javaCurrentActivity);
                IsInitialized = true;
                Debugger.LogDebug ("[ANDROIDPUSH] - Push inicializado");
            } catch (UnityException ex) {
                IsInitialized = false;
                Debugger.LogError (ex.Message);
            }

        }

        /**
         * Register device in Push Notification Service
         */
        public void RegisterDeviceInPushService ()
        {
            CheckPushServiceInitialization ();

            // The guard tests the service object itself rather than IsInitialized.
            if (this.PushService != null) {
                Debugger.LogDebug ("[ANDROIDPUSH] - Registering device in PushService.");

                this.PushService.Call ("registerInPushNotifications", javaCurrentActivity);

                // The flag is set right after the Java call returns, without waiting for any
                // result from it, and Save persists it.
                Blackboard.Instance.user.RegisteredInElmeNexPushService = true;
                SingletonAnalyticsManager.Instance.DesignSlotSave ("AndroidPushRegister");
                Blackboard.Instance.Save ();

                Debugger.LogDebug ("[ANDROIDPUSH] - Device registered.");

            } else {
                Debugger.LogWarning ("[ANDROIDPUSH] - PushService is not initialized");
            }
        }

        /**
         * Unregister device in Push Notification Service
         */
        public void UnregisterDeviceInPushService ()
        {
            CheckPushServiceInitialization ();

            if (this.PushService != null) {
                Debugger.LogDebug ("[ANDROIDPUSH] - Disabling device in PushService.");

                this.PushService.Call ("unRegister", javaCurrentActivity);

                // Clearing the flag lets CheckUnpayingUserToPushService register the device again
                // later if the user becomes eligible.
                Blackboard.Instance.user.RegisteredInElmeNexPushService = false;
                SingletonAnalyticsManager.Instance.DesignSlotSave ("AndroidPushUnregister");
                Blackboard.Instance.Save ();

            } else {
                Debugger.LogWarning ("[ANDROIDPUSH] - PushService is not initialized");
            }
        }

        /**
         * To initialize service once if we had not already
         */
        protected void CheckPushServiceInitialization ()
        {
            // Once setup has succeeded, later calls reuse the same Java objects.
            if (!IsInitialized) {
                InitializePushService ();
            }
        }
    }
}
