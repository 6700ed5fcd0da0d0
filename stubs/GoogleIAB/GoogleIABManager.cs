/* Stand-in for Prime31's Google IAB events, which GoogleIAB raises with its answers. */
using System;
using System.Collections.Generic;

/// <summary>
/// GoogleIAB queues its answers, and its hidden object's Update later calls these internal methods;
/// each raises one event, or does nothing when the event has no handlers.
/// </summary>
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
#pragma warning disable CS0067 // never raised: billing is supported, queries succeed, nothing awaits verification
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
#pragma warning restore CS0067
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void OnBillingSupported()
    {
        billingSupportedEvent?.Invoke();
    }

    internal static void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        queryInventorySucceededEvent?.Invoke(purchases, skus);
    }

    internal static void OnPurchaseSucceeded(GooglePurchase purchase)
    {
        purchaseSucceededEvent?.Invoke(purchase);
    }

    internal static void OnPurchaseFailed(string error)
    {
        purchaseFailedEvent?.Invoke(error);
    }

    internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        consumePurchaseSucceededEvent?.Invoke(purchase);
    }

    internal static void OnConsumePurchaseFailed(string error)
    {
        consumePurchaseFailedEvent?.Invoke(error);
    }
}
