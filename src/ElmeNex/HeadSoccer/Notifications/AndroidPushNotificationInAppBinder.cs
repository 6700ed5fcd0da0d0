namespace ElmeNex.HeadSoccer.Notifications
{
    using DebugTools;
    using ElmeNex.Core.Utils;
    using UnityEngine;

    /**
     * Android in-app binder for connecting Push services and the in-app system
     */
    public class AndroidPushNotificationInAppBinder : MonoBehaviour
    {
        private PushNotificationsAndroid pushNotificationsAndroid;

        public void Awake ()
        {
            pushNotificationsAndroid = new PushNotificationsAndroid ();

            CheckUnpayingUserToPushService ();

            //Subscribe to InApp callbacks
            GoogleIABManager.purchaseSucceededEvent += UnRegisterUnpayingUserToPushService;
        }

        private bool ShouldRegisterForPushWithDeviceToken ()
        {
            if (Blackboard.Instance.slot == null) {
                Debugger.LogDebug ("[ANDROIDPUSH] - Slot is null!");
                return false;
            }

            Debugger.LogDebug ("[ANDROIDPUSH] - Device should register: " + !Blackboard.Instance.user.RegisteredInElmeNexPushService);
            return !Blackboard.Instance.user.RegisteredInElmeNexPushService;
        }

        /**
         * Check if we should register the user in Push Notification Services because 
         * the user doesn't have yet InApps and we need to notify her. Otherwise, if we
         * have it, we unregister the device
         */
        private void CheckUnpayingUserToPushService ()
        {
            if (Blackboard.Instance.slot != null) {
                if (!SingletonInAppManager.Instance.HasPaidForInApps ()) {
                    if (!Blackboard.Instance.user.RegisteredInElmeNexPushService) {
                        Debugger.LogDebug ("[ANDROIDPUSH] - Registering device against our CDM");
                        pushNotificationsAndroid.RegisterDeviceInPushService ();
                    } else {
                        Debugger.LogDebug ("[ANDROIDPUSH] - Device already registered against our CDM");
                    }
                } else {
                    Debugger.LogDebug ("[ANDROIDPUSH] - Unregistering user in push service after a payment.");
                    pushNotificationsAndroid.UnregisterDeviceInPushService ();
                }
            } else {
                Debugger.LogDebug ("[ANDROIDPUSH] - Slot is not initialized yet.");
            }
        }

        private void UnRegisterUnpayingUserToPushService (GooglePurchase purchase)
        {
            pushNotificationsAndroid.UnregisterDeviceInPushService ();
        }

        public void OnDestroy ()
        {
            //Unsubscribe from InApp callbacks
            GoogleIABManager.purchaseSucceededEvent -= UnRegisterUnpayingUserToPushService;
        }
    }
}
