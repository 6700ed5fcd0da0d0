/*
 * Wraps the GoogleIAB billing plugin behind one persistent singleton that sells gem and coin packs
 * plus two permanent unlocks (no ads, double coins). Awake builds the product table and starts
 * billing; the plugin then answers through subscribed handlers, which query the inventory, restore
 * owned unlocks, queue leftover purchases for consumption and mark the manager initialized. A
 * purchase starts in Purchase, which locks input and raises the Purchasing flag; the success or
 * failure handler clears that flag, runs the product's action, reports analytics and releases the
 * lock. Unlock state lives in the Blackboard save slot, not here.
 */
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SingletonInAppManager : PersistentSingleton<SingletonInAppManager>
{
    /// <summary>
    /// Becomes true only after a successful inventory query, not when billing init is called, so
    /// InitializeInapps keeps running until the store has answered once.
    /// </summary>
    public bool initializedInApps = false;
    public int moneySpent;

    /// <summary>
    /// Raised by Purchase(string) and checked by the purchase result handlers, so store results
    /// that arrive with no purchase in flight are ignored.
    /// </summary>
    private bool _purchasing;

    public const string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// Maps each sellable product to its store data; rebuilt by InitializeInapps and filled with
    /// SKU info when the inventory query succeeds.
    /// </summary>
    private Dictionary<IAPType, IAPInfo> productsInfo = new Dictionary<IAPType, IAPInfo>();

    public List<GooglePurchase> googlePurchases = new List<GooglePurchase>();
    public List<GoogleSkuInfo> googleSkuInfos = new List<GoogleSkuInfo>();
    /// <summary>
    /// Product IDs still waiting to be consumed; consumed one at a time, head first, by
    /// ConsumeGooglePurchases.
    /// </summary>
    public List<string> googlePurchasesToConsume = new List<string>();

    /// <summary>
    /// Product being bought through Purchase(IAPType); failure handlers look it up to report which
    /// item failed, and it is reset to None after every result.
    /// </summary>
    private IAPType currentPurchase = IAPType.None;
    private IAPType _suggestedIAP = IAPType.None;

    // EVENTS

    public delegate void PurchasesInfoReceivedDelegate();
    public event PurchasesInfoReceivedDelegate OnPurchasesInfoReceived;

    public delegate void PurchaseCurrencySucessfulDelegate(IAPCurrency iapInfo);
    /// <summary>
    /// Raised only for non-Money currency packs, from AddCurrency after the amount has been added.
    /// </summary>
    public event PurchaseCurrencySucessfulDelegate OnGemsBought;

    public delegate void PurchaseFailedOrCancelDelegate(IAPInfo iapInfo);
    public event PurchaseFailedOrCancelDelegate OnPurchaseCancelled;

    public event PurchaseFailedOrCancelDelegate OnPurchaseFailed;

    public delegate void AnyItemBoughtDelegate();
    public event AnyItemBoughtDelegate OnAnyItemBought;

    public delegate void DoubleCoinsBoughtDelegate();
    public event DoubleCoinsBoughtDelegate OnDoubleCoinsBought;

    public delegate void NoAdsBoughtDelegate();
    /// <summary>
    /// Raised by the IAPInfo overload of NoAdsBought and by NotifyNoAdsPurchasing, but not by the
    /// parameterless NoAdsBought used when restoring from inventory.
    /// </summary>
    public event System.Action OnNoAdsPurchaseCompleted;

    // METHODS

    protected SingletonInAppManager() { }

    public bool Purchasing { get { return _purchasing; } set { _purchasing = value; } }

    /// <summary>
    /// Product proposed to the player, for example by FindIAP; setting it to None only logs a
    /// warning and clears nothing else.
    /// </summary>
    public IAPType SuggestedIAP
    {
        get
        {
            return _suggestedIAP;
        }
        set
        {
            _suggestedIAP = value;
            if (_suggestedIAP == IAPType.None)
            {
                Debugger.LogWarning("[SINGLETONIAPMANAGER] - SelectedIAP is none, setting SelectedIAPInfo to null");
            }
        }
    }



    /// <summary>
    /// Forces the flag off before initializing, so every new instance queries the store again.
    /// </summary>
    void Awake()
    {
        initializedInApps = false;
        InitializeInapps();
    }

    public void InitializeInapps()
    {
        if (initializedInApps)
        {
            Debugger.LogDebug("[SINGLETONIAPMANAGER] - Already initialized.");
            return;
        }

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - Initializing.");

        // Currency entries carry the currency and the pack size from the Constants shop lists, so
        // Gems1..Gems5 use shopGemsList[0..4] and Coins1..Coins5 use shopCoinsList[0..4]. The
        // unlock entries pass NoAdsBought and DoubleCoinsBought as their actions; as a method
        // group this binds to the overload whose signature matches the action delegate.
        productsInfo = new Dictionary<IAPType, IAPInfo>
        {
            { IAPType.Gems1,
                new IAPCurrency(
                    "com.peltara.headsoccer.gems1",
                    "com.peltara.headsoccer.gems1_v3",
                    AddCurrency,
                    Currency.Gold,
                    Constants.shopGemsList[0]
                ) },
            { IAPType.Gems2,
                new IAPCurrency(
                    "com.peltara.headsoccer.gems2",
                    "com.peltara.headsoccer.gems2_v3",
                    AddCurrency,
                    Currency.Gold,
                    Constants.shopGemsList[1]
                ) },
            { IAPType.Gems3,
                new IAPCurrency(
                    "com.peltara.headsoccer.gems3",
                    "com.peltara.headsoccer.gems3_v3",
                    AddCurrency,
                    Currency.Gold,
                    Constants.shopGemsList[2]
                ) },
            { IAPType.Gems4,
                new IAPCurrency(
                    "com.peltara.headsoccer.gems4",
                    "com.peltara.headsoccer.gems4_v3",
                    AddCurrency,
                    Currency.Gold,
                    Constants.shopGemsList[3]
                ) },
            { IAPType.Gems5,
                new IAPCurrency(
                    "com.peltara.headsoccer.gems5",
                    "com.peltara.headsoccer.gems5_v3",
                    AddCurrency,
                    Currency.Gold,
                    Constants.shopGemsList[4]
                ) },
            { IAPType.NoAds, new IAPInfo(
                "com.peltara.headsoccer.removeads",
                "com.peltara.headsoccer.removeads_v3",
                NoAdsBought
                ) },
            { IAPType.DoubleCoin, new IAPInfo(
                "com.peltara.headsoccer.doublecoins",
                "com.peltara.headsoccer.doublecoins_v3",
                DoubleCoinsBought
                ) },
            { IAPType.Coins1,
                new IAPCurrency(
                    "com.peltara.headsoccer.coins1",
                    "com.peltara.headsoccer.coins1_v3",
                    AddCurrency,
                    Currency.Money,
                    Constants.shopCoinsList[0])
            },
            { IAPType.Coins2,
                new IAPCurrency(
                    "com.peltara.headsoccer.coins2",
                    "com.peltara.headsoccer.coins2_v3",
                    AddCurrency,
                    Currency.Money,
                    Constants.shopCoinsList[1]
                ) },
            { IAPType.Coins3,
                new IAPCurrency(
                    "com.peltara.headsoccer.coins3",
                    "com.peltara.headsoccer.coins3_v3",
                    AddCurrency,
                    Currency.Money,
                    Constants.shopCoinsList[2]
                ) },
            { IAPType.Coins4,
                new IAPCurrency(
                    "com.peltara.headsoccer.coins4",
                    "com.peltara.headsoccer.coins4_v3",
                    AddCurrency,
                    Currency.Money,
                    Constants.shopCoinsList[3]
                ) },
            { IAPType.Coins5,
                new IAPCurrency(
                    "com.peltara.headsoccer.coins5",
                    "com.peltara.headsoccer.coins5_v3",
                    AddCurrency,
                    Currency.Money,
                    Constants.shopCoinsList[4]
                ) }
        };

        string[] productIds = productsInfo.Select(x => x.Value.ProductID).ToArray();

        // Handlers are subscribed before init so the billing-supported or not-supported answer
        // cannot arrive unheard.
        SubscribeToPrime31EventsAndroid();
        GoogleIAB.init(base64EncodedPublicKey);
    }

    private void SubscribeToPrime31EventsAndroid()
    {
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += QueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += QueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += PurchaseFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += PurchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += ConsumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += ConsumePurchaseFailedEvent;
    }

    /// <summary>
    /// Reached once billing is available; asks the store for every product ID in the table, which
    /// leads to QueryInventorySucceededEvent or QueryInventoryFailedEvent.
    /// </summary>
    private void BillingSupportedEvent()
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - BillingSupportedEvent. Querying the inventory...");
        string[] productIds = productsInfo.Select(x => x.Value.ProductID).ToArray();

        foreach (string id in productIds)
        {
            Debugger.LogDebug(string.Format("[SINGLETONIAPMANAGER] - Will query for the product with id: {0}", id));
        }

        GoogleIAB.queryInventory(productIds);

    }

    private void BillingNotSupportedEvent(string obj)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - BillingNotSupportedEvent: " + obj);
    }

    /// <summary>
    /// Restores owned unlocks from past purchases, attaches store SKU data to the product table,
    /// stores both lists, starts consuming leftover purchases, notifies listeners and only then
    /// marks initialization done.
    /// </summary>
    private void QueryInventorySucceededEvent(List<GooglePurchase> googlePurchasesRecived, List<GoogleSkuInfo> googleSkuInfosRecived)
    {

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - QueryInventorySucceededEvent: ");

        for (int i = 0; i < googlePurchasesRecived.Count; i++)
        {
            Debugger.LogDebug("[SINGLETONIAPMANAGER] - Received Google Purchase: " + (i + 1) + "/" + googlePurchasesRecived.Count.ToString() + ":" + googlePurchasesRecived[i]);

            // Uses the parameterless overloads: NoAdsBought here only sets and saves the flag,
            // while DoubleCoinsBought also raises OnDoubleCoinsBought.
            if (googlePurchasesRecived[i].productId == GetIAPInfo(IAPType.NoAds).ProductID)
            {
                NoAdsBought();
            }

            if (googlePurchasesRecived[i].productId == GetIAPInfo(IAPType.DoubleCoin).ProductID)
            {
                DoubleCoinsBought();
            }
        }

        for (int i = 0; i < googleSkuInfosRecived.Count; i++)
        {
            Debugger.LogDebug("[SINGLETONIAPMANAGER] - Received Google SKU Info: " + (i + 1) + "/" + googleSkuInfosRecived.Count.ToString() + ":" + googleSkuInfosRecived[i]);

            // Matches each SKU to the table entry with the same ProductID and stores it on that
            // entry.
            productsInfo.Where(p => p.Value.ProductID == googleSkuInfosRecived[i].productId).FirstOrDefault().Value.SKUInfo = googleSkuInfosRecived[i];

        }

        googleSkuInfos = googleSkuInfosRecived;
        googlePurchases = googlePurchasesRecived;

        // Must follow the assignment above, because the check reads the googlePurchases field, not
        // the received list.
        CheckGooglePurchasesToConsume();

        if (OnPurchasesInfoReceived != null)
        {
            OnPurchasesInfoReceived();
        }

        initializedInApps = true;

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - Initialized completed");

    }

    private void QueryInventoryFailedEvent(string obj)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - QueryInventoryFailedEvent: " + obj);
    }

    /// <summary>
    /// The switch handles the gem packs with extra steps: each is consumed at once so it can be
    /// bought again, and its purchase and gained units go to analytics. Every product, gems
    /// included, then runs its own purchase action through the IAPInfo looked up by product ID,
    /// followed by the shared event, analytics and input unlock.
    /// </summary>
    private void PurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseSucceededEvent: " + purchase);

        if (!Purchasing)
            return;
        Purchasing = false;

        switch (purchase.productId)
        {
            case "com.peltara.headsoccer.gems1_v3":
            case "com.peltara.headsoccer.gems2_v3":
            case "com.peltara.headsoccer.gems3_v3":
            case "com.peltara.headsoccer.gems4_v3":
            case "com.peltara.headsoccer.gems5_v3":

                GoogleIAB.consumeProduct(purchase.productId);

                AdjustEventsHelper.SendPurchaseEvent(purchase.productId, purchase.orderId);

                var iapInfoCurr = GetIAPInfo(purchase.productId) as IAPCurrency;
                Singleton<SingletonAnalyticsManager>.Instance.ResourceGetCurrency(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, iapInfoCurr.TotalUnits, purchase.productId);

                break;
            default:
                break;
        }


        // For currency entries this action is AddCurrency; for the unlocks it is the matching
        // NoAdsBought or DoubleCoinsBought overload.
        GetIAPInfo(purchase.productId).PurchaseAction();


        if (OnAnyItemBought != null)
            OnAnyItemBought();

        Singleton<SingletonAnalyticsManager>.Instance.BusinessTransactionCompletedAndroid(purchase, GetGoogleSKUInfoFromPurchase(purchase));

        Singleton<SingletonAnalyticsManager>.Instance.DesignIAP(GetCartType(), purchase.productId, SingletonAnalyticsManager.PurchaseResult.OK);

        currentPurchase = IAPType.None;

        // Releases the lock taken in Purchase(IAPType).
        Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.Purchasing);

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseLogicCompleted: " + purchase);
    }

    /// <summary>
    /// Splits store failures into cancellations and errors by the error text. Both paths raise
    /// their event with the IAPInfo of currentPurchase and log the result to analytics, then reset
    /// state and release the input lock.
    /// </summary>
    private void PurchaseFailedEvent(string obj)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseFailedEvent: " + obj);

        if (!Purchasing)
            return;
        Purchasing = false;

        // A message containing "1005" is reported as a cancellation; any other failure counts as
        // an error.
        if (obj.Contains("1005"))
        {
            if (OnPurchaseCancelled != null)
                OnPurchaseCancelled(GetIAPInfo(currentPurchase));

            Singleton<SingletonAnalyticsManager>.Instance.DesignIAP(GetCartType(), GetIAPInfo(currentPurchase).ProductID, SingletonAnalyticsManager.PurchaseResult.Cancel);

        }
        else
        {
            if (OnPurchaseFailed != null)
                OnPurchaseFailed(GetIAPInfo(currentPurchase));

            Singleton<SingletonAnalyticsManager>.Instance.DesignIAP(GetCartType(), GetIAPInfo(currentPurchase).ProductID, SingletonAnalyticsManager.PurchaseResult.Error);
        }

        currentPurchase = IAPType.None;

        Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.Purchasing);

    }

    private void PurchaseCompleteAwaitingVerificationEvent(string arg1, string arg2)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - PurchaseCompleteAwaitingVerificationEvent: " + arg1 + " : " + arg2);
    }

    /// <summary>
    /// Advances the consume queue: when the consumed product is queued, it is removed and the next
    /// head is sent to the store, so queued items are consumed one after another. This handler also
    /// fires for the direct gem consumes in PurchaseSucceededEvent; those are not queued, so the
    /// queue is left as it is.
    /// </summary>
    private void ConsumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - ConsumePurchaseSucceededEvent: " + purchase);

        if (googlePurchasesToConsume != null && googlePurchasesToConsume.Count > 0)
        {
            if (googlePurchasesToConsume.Contains(purchase.productId))
            {
                googlePurchasesToConsume.Remove(purchase.productId);
                ConsumeGooglePurchases();
            }
        }

        currentPurchase = IAPType.None;
    }

    private void ConsumePurchaseFailedEvent(string obj)
    {
        Debugger.LogDebug("[SINGLETONIAPMANAGER] - ConsumePurchaseFailedEvent: " + obj);

        // ConsumeGooglePurchases runs here only on an empty queue, where it returns at once, so a
        // failed consume does not move on to the next item.
        if (googlePurchasesToConsume == null || googlePurchasesToConsume.Count <= 0)
        {
            ConsumeGooglePurchases();
        }

        currentPurchase = IAPType.None;
    }

    /// <summary>
    /// Returns null both when no SKU list has been received and when no SKU matches the purchase's
    /// product ID.
    /// </summary>
    public GoogleSkuInfo GetGoogleSKUInfoFromPurchase(GooglePurchase purchase)
    {
        if (googleSkuInfos == null)
        {
            Debugger.LogError("[SINGLETONIAPMANAGER] - Not data reicived from Google.");
            return null;
        }
        return googleSkuInfos.Where(googleSkuInfo => googleSkuInfo.productId == purchase.productId).FirstOrDefault();
    }

    /// <summary>
    /// Rebuilds the consume queue from the last inventory. A purchase is queued when its developer
    /// payload is not "nonconsume" and its state text is "Purchased"; an empty or null inventory
    /// returns early and leaves the old queue untouched.
    /// </summary>
    public void CheckGooglePurchasesToConsume()
    {
        if (googlePurchases == null || googlePurchases.Count <= 0)
            return;

        googlePurchasesToConsume.Clear();

        for (int i = 0; i < googlePurchases.Count; i++)
        {
            if (googlePurchases[i].developerPayload != "nonconsume")
            {
                if (googlePurchases[i].purchaseState.ToString() == "Purchased")
                {
                    Debugger.LogDebug("[SINGLETONIAPMANAGER] - Found blocked Google purchase: " + googlePurchases[i].productId);
                    Debugger.LogDebug("[SINGLETONIAPMANAGER] - Force consume Google purchase: " + googlePurchases[i].productId);

                    googlePurchasesToConsume.Add(googlePurchases[i].productId);
                }
            }

        }

        ConsumeGooglePurchases();
    }

    /// <summary>
    /// Sends only the first queued ID; ConsumePurchaseSucceededEvent removes it and calls back here
    /// for the next one.
    /// </summary>
    public void ConsumeGooglePurchases()
    {
        if (googlePurchasesToConsume == null || googlePurchasesToConsume.Count <= 0)
            return;

        GoogleIAB.consumeProduct(googlePurchasesToConsume[0]);
    }

    public bool IsNoAdsBought()
    {
        return Singleton<Blackboard>.Instance.slot.NoAds;
    }

    /// <summary>
    /// Sets and saves the unlock without raising any event; used when restoring from inventory.
    /// </summary>
    public void NoAdsBought()
    {
        Singleton<Blackboard>.Instance.slot.NoAds = true;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("NoAdsBought");
        Singleton<Blackboard>.Instance.Save();
    }

    /// <summary>
    /// Form used as the store purchase action, so a fresh purchase also raises
    /// OnNoAdsPurchaseCompleted.
    /// </summary>
    public void NoAdsBought(IAPInfo iapinfo)
    {
        NoAdsBought();
        if (OnNoAdsPurchaseCompleted != null)
            OnNoAdsPurchaseCompleted();
    }

    public void NoAdsRefunded()
    {
        Singleton<Blackboard>.Instance.slot.NoAds = false;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("NoAdsRefounded");
        Singleton<Blackboard>.Instance.Save();
    }

    public bool IsDoubleCoinsBought()
    {
        return Singleton<Blackboard>.Instance.slot.DoubleCoins;
    }

    /// <summary>
    /// Unlike the no-ads form, both overloads raise OnDoubleCoinsBought, restoring from inventory
    /// included.
    /// </summary>
    public void DoubleCoinsBought()
    {
        Singleton<Blackboard>.Instance.slot.DoubleCoins = true;
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("DoubleCoinsBought");
        Singleton<Blackboard>.Instance.Save();

        if (OnDoubleCoinsBought != null)
            OnDoubleCoinsBought();
    }

    public void DoubleCoinsBought(IAPInfo iapInfo)
    {
        DoubleCoinsBought();
    }

    public void NotifyNoAdsPurchasing()
    {
        if (OnNoAdsPurchaseCompleted != null)
            OnNoAdsPurchaseCompleted();
    }

    /// <summary>
    /// True when any of the three saved flags is set; PaidsInApp is set by AddCurrency for
    /// non-Money packs.
    /// </summary>
    public bool HasPaidForInApps()
    {
        bool hasPaid = Singleton<Blackboard>.Instance.slot.PaidsInApp || Singleton<Blackboard>.Instance.slot.DoubleCoins || Singleton<Blackboard>.Instance.slot.NoAds;
        return hasPaid;
    }

    public IAPInfo GetIAPInfo(IAPType iap)
    {

        IAPInfo info;
        if (productsInfo.TryGetValue(iap, out info))
        {
            return info;
        }
        Debugger.LogDebug("IAPInfo not found.");
        return null;
    }

    /// <summary>
    /// Looks the entry up by reference, so only the exact IAPInfo object stored in the table
    /// matches.
    /// </summary>
    public IAPType GetIAPType(IAPInfo iapInfo)
    {
        IAPType iap = productsInfo.Where(x => x.Value == iapInfo).FirstOrDefault().Key;
        if (iap == IAPType.None)
        {
            Debugger.LogError("IAPType not found.");
            return IAPType.None;
        }
        return iap;
    }

    /// <summary>
    /// Returns null when no entry has that product ID, since the default pair holds a null value.
    /// </summary>
    public IAPInfo GetIAPInfo(string productID)
    {
        return productsInfo.Where(p => p.Value.ProductID == productID).FirstOrDefault().Value;
    }

    /// <summary>
    /// Takes the input lock before asking the store, and records the product so the failure handler
    /// can report it. Calling Purchase(string) directly skips both the lock and currentPurchase.
    /// </summary>
    public void Purchase(IAPType iap)
    {
        Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.Purchasing);

        Purchase(GetIAPInfo(iap).ProductID);

        currentPurchase = iap;

    }

    public void Purchase(string id)
    {
        Purchasing = true;

        Debugger.LogDebug("[SINGLETONIAPMANAGER] - Purchasing " + id);

        GoogleIAB.purchaseProduct(id);
    }

    /// <summary>
    /// Clears the suggestion after starting the purchase, so a second call without a new suggestion
    /// logs an error instead of buying again.
    /// </summary>
    public void PurchaseSuggestedIAP()
    {
        if (SuggestedIAP != IAPType.None)
        {
            Purchase(SuggestedIAP);
            SuggestedIAP = IAPType.None;
        }
        else
        {
            Debugger.LogError("[SINGLETONIAPMANAGER] - SuggestedIAP is none");
        }
    }

    /// <summary>
    /// Entries that are not IAPCurrency become null through the cast and are filtered out, so only
    /// currency packs are tested with InRange. With no match it falls back to the largest pack of
    /// that currency, Coins5 for Money and Gems5 for Gold; any other currency gives None.
    /// </summary>
    public IAPType FindIAP(Currency currency, int units)
    {
        var currenciesInfo = productsInfo.ToDictionary(d => d.Key, d => d.Value as IAPCurrency);

        var info = currenciesInfo.Where(i => i.Value != null && i.Value.InRange(currency, units)).FirstOrDefault();
        if (info.Value != null)
            return info.Key;
        else
            switch (currency)
            {
                case Currency.Money:
                    return IAPType.Coins5;

                case Currency.Gold:
                    return IAPType.Gems5;
            }

        Debugger.LogError("[SINGLETONIAPMANAGER] - Suggested IAP not found");
        return IAPType.None;
    }

    /// <summary>
    /// Money packs return at once, so a coin purchase adds no currency, sets no PaidsInApp flag and
    /// raises no OnGemsBought. Other currencies are added with the pack's TotalUnits in the IAP
    /// context, and then listeners are notified.
    /// </summary>
    void AddCurrency(IAPInfo iapInfo)
    {
        IAPCurrency iapCurr = iapInfo as IAPCurrency;

        if (iapCurr.Currency == Currency.Money)
        {
            return;
        }

        Singleton<Blackboard>.Instance.slot.PaidsInApp = true;
        Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, iapCurr.Currency, iapCurr.TotalUnits, CurrencyContext.IAP);

        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("PaidInApp");

        if (OnGemsBought != null)
            OnGemsBought(iapCurr);
    }

    /// <summary>
    /// Labels where a purchase happened for analytics. In "Menu Scene" this is the current window
    /// ID with spaces removed, for example a window ID "Gem Shop" gives "GemShop"; "Main Scene"
    /// gives "EndOfMatch" and any other scene gives "Unknown".
    /// </summary>
    string GetCartType()
    {
        string cartType = "Unknown";
        Scene activeScene = SceneManager.GetActiveScene();
        switch (activeScene.name)
        {
            case "Menu Scene":
                cartType = Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString().Replace(" ", string.Empty);
                break;
            case "Main Scene":
                cartType = "EndOfMatch";
                break;
        }
        return cartType;
    }
}
