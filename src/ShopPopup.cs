using ElmeNex.Core.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopPopup : WindowLogic
{
    public Animator ShopAnimator;

    public List<IAPViewConfigurator> goldIAP = new List<IAPViewConfigurator>();
    public List<IAPViewConfigurator> coinsIAP = new List<IAPViewConfigurator>();
    public List<ShopFreeElementConfigurator> FreeElementConfigurators = new List<ShopFreeElementConfigurator>();

    public List<RectTransform> goldParticleOrigin = new List<RectTransform>();
    public List<RectTransform> coinsParticleOrigin = new List<RectTransform>();
    public RectTransform goldParticleEnd;
    public RectTransform coinParticleEnd;
    public AudioClip selectTabAudioClip;

    protected override void WindowPreShow(Window window, bool forward)
    {
        UpdateShopView();
        SelectTab("Gold");
    }

    private void OnEnable()
    {
        Singleton<SingletonInAppManager>.Instance.OnGemsBought += OnGemsBought;
    }

    private void OnDisable()
    {
        if (Singleton<SingletonInAppManager>.IsInstanceValid)
        {
            Singleton<SingletonInAppManager>.Instance.OnGemsBought -= OnGemsBought;
            Singleton<SingletonInAppManager>.Instance.OnPurchasesInfoReceived -= UpdateShopView;
        }
    }

    private void UpdateShopView()
    {
        for (int i = 0; i < goldIAP.Count; i++)
        {
            IAPViewConfigurator iap = goldIAP[i];

            IAPType type = (IAPType)Enum.Parse(typeof(IAPType), "Gems" + (i + 1), true);
            IAPCurrency currecyIAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(type) as IAPCurrency;

            iap.ConfigureView(currecyIAP.Units.ToString(), ("+" + currecyIAP.UnitsFree), currecyIAP.Price);
        }

        for (int i = 0; i < coinsIAP.Count; i++)
        {
            IAPViewConfigurator iap = coinsIAP[i];

            IAPType type = (IAPType)Enum.Parse(typeof(IAPType), "Coins" + (i + 1), true);
            IAPCurrency currecyIAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(type) as IAPCurrency;

            iap.ConfigureView(currecyIAP.Units.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture())), ("+" + currecyIAP.UnitsFree.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()))), currecyIAP.GemsPrice.ToString("N0", System.Globalization.CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture())));
        }

        UpdateFreeTab();
    }

    public void SelectTab(string tab)
    {
        ShopAnimator.Play(tab);
        PlaySelectTabSound();

        if (tab == "Coins")
        {
            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopTabChangeInteractionEvent("Billetes");
            Singleton<SingletonAnalyticsManager>.Instance.DesignMainShopSelected();
        }

        if (tab == "Gold")
        {
            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopTabChangeInteractionEvent("Oro");
            Singleton<SingletonAnalyticsManager>.Instance.DesignPremiumShopSelected();
        }

        if (tab == "Free")
        {
            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopTabChangeInteractionEvent("Gratis");
            Singleton<SingletonAnalyticsManager>.Instance.DesignFreeShopSelected();
        }
    }

    private void PlaySelectTabSound()
    {
        if (selectTabAudioClip != null)
        {
            Singleton<SoundManager>.Instance.playSfx(selectTabAudioClip);
        }
    }

    public void PurchaseGems(int number)
    {
        IAPType type = (IAPType)Enum.Parse(typeof(IAPType), "Gems" + number, true);

        if (!Singleton<SingletonInAppManager>.Instance.Purchasing)
        {
            Singleton<SingletonInAppManager>.Instance.Purchase(type);
        }
    }

    public void PurchaseCoins(int number)
    {
        IAPType type = (IAPType)Enum.Parse(typeof(IAPType), "Coins" + number, true);
        IAPCurrency currecyIAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(type) as IAPCurrency;

        if (currecyIAP.GemsPrice <= Singleton<Blackboard>.Instance.slot.Gold)
        {
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, currecyIAP.GemsPrice, CurrencyContext.NoIAP);
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, currecyIAP.TotalUnits, CurrencyContext.NoIAP);

            Singleton<SingletonAnalyticsManager>.Instance.ResourceExcangeGoldForCash(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, currecyIAP.GemsPrice, "Shop");
            Singleton<SingletonAnalyticsManager>.Instance.ResourceGetCoins(SingletonAnalyticsManager.resourceCurrency.mainCurrency, currecyIAP.TotalUnits, currecyIAP.ProductID);

            OnGemsBought(currecyIAP);
        }
        else
        {
            int missingGold = currecyIAP.GemsPrice - Singleton<SingletonCurrencyManager>.Instance.Gold;
            Singleton<SingletonInAppManager>.Instance.SuggestedIAP = Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, missingGold);
            IAPCurrency newcurrecyIAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance.SuggestedIAP) as IAPCurrency;

            string str = Localization.Get("GEMSIAPOFFERED");
            str = str.Replace("GEMSNEEDED", missingGold.ToString());
            str = str.Replace("GEMSOFFERED", newcurrecyIAP.TotalUnits.ToString());
            str = str.Replace("PRICE", newcurrecyIAP.Price.ToString());

            Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup, new WindowViewConfiguration(WindowContext.SuggestGemsPurchase, new List<object>() { Localization.Get("NOTENOUGHGEMS"), str, Localization.Get("Buy"), Localization.Get("Cancel") }));
        }
    }

    public void OpenRatePage()
    {
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopRateInteractionEvent();
        Application.OpenURL(Singleton<Blackboard>.Instance.config.serverDataSave.googlePlayStoreRateURL);
    }

    public void OpenFacebookPage()
    {
        float tss = Time.timeSinceLevelLoad;
        string facebookLike = Singleton<Blackboard>.Instance.config.serverDataSave.facebookLikeApp;
        string facebookURLLike = Singleton<Blackboard>.Instance.config.serverDataSave.facebookLikeURL;

        facebookLike = Singleton<Blackboard>.Instance.config.serverDataSave.facebookAndroidLikeApp;
        Debug.Log("facebook - facebooklikeapp: " + facebookLike);
        Application.OpenURL(facebookLike);

        if (Time.timeSinceLevelLoad - tss <= 1)
        {
            Debug.Log("facebook - facebookLikeURL: " + facebookURLLike);
            Application.OpenURL(facebookURLLike);
        }

        Singleton<Blackboard>.Instance.slot.FacebookDone = true;

        GetFreeReward(Constants.shopFreeList[1]);
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopLikeInteractionEvent();
    }

    public void GetFreeReward(Dictionary<string, int> free)
    {
        if (free != null)
        {
            if (free["currency"] == 0) //coins
            {
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, free["units"], CurrencyContext.NoIAP);
                Singleton<SingletonAnalyticsManager>.Instance.ResourceSocial(SingletonAnalyticsManager.resourceCurrency.mainCurrency, free["units"], "Facebook_Like");
            }
            else if (free["currency"] == 1) //gold
            {
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, free["units"], CurrencyContext.NoIAP);
            }
            
            UpdateFreeTab();
        }
    }

    public void WatchVideo()
    {
        Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.Shop, VideoWatchedCallback, VideoNotWatchedCallback);
    }

    private void VideoWatchedCallback()
    {
        DebugTools.Debugger.LogInfo("Video successfully watched. Rewarding the user.");

        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopVideoInteractionEvent();
        UpdateFreeTab();
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.RetryVideoPopup, new WindowViewConfiguration(WindowContext.VideoRewardShop, new List<object> { "1", true, true }));
    }

    private void VideoNotWatchedCallback()
    {
        DebugTools.Debugger.LogInfo("Video not watched. Won't do anything.");
    }

    private void OnGemsBought(IAPCurrency iapInfo)
    {
        try
        {
            EarnedCoinsPlayingSound();

            IAPType type = Singleton<SingletonInAppManager>.Instance.GetIAPType(iapInfo);

            RectTransform origin = new RectTransform();
            RectTransform destination = new RectTransform();
            AssetData directionalParticle = new AssetData();

            switch (type)
            {
                case IAPType.Gems1:
                    origin = goldParticleOrigin[0];
                    destination = goldParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
                    break;
                case IAPType.Gems2:
                    origin = goldParticleOrigin[1];
                    destination = goldParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
                    break;
                case IAPType.Gems3:
                    origin = goldParticleOrigin[2];
                    destination = goldParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
                    break;
                case IAPType.Gems4:
                    origin = goldParticleOrigin[3];
                    destination = goldParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
                    break;
                case IAPType.Gems5:
                    origin = goldParticleOrigin[4];
                    destination = goldParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetGoldDirectionalParticle();
                    break;
                case IAPType.Coins1:
                    origin = coinsParticleOrigin[0];
                    destination = coinParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
                    break;
                case IAPType.Coins2:
                    origin = coinsParticleOrigin[1];
                    destination = coinParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
                    break;
                case IAPType.Coins3:
                    origin = coinsParticleOrigin[2];
                    destination = coinParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
                    break;
                case IAPType.Coins4:
                    origin = coinsParticleOrigin[3];
                    destination = coinParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
                    break;
                case IAPType.Coins5:
                    origin = coinsParticleOrigin[4];
                    destination = coinParticleEnd;
                    directionalParticle = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle();
                    break;
            }

            Singleton<ParticleManager>.Instance.SpawnParticle(directionalParticle, origin, destination);

            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendPurchaseConversionEventWithCurrency(iapInfo);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    private void EarnedCoinsPlayingSound()
    {
        UpdateFreeTab();
    }

    protected override void WindowOnForeground(Window window)
    {
        foreach (var iap in coinsIAP)
        {
            iap.gameObject.SetActive(true);
        }

        foreach (var iap in goldIAP)
        {
            iap.gameObject.SetActive(true);
        }
        UpdateShopView();
    }

    protected override void WindowOnBackground(Window window)
    {
        foreach (var iap in coinsIAP)
        {
            iap.gameObject.SetActive(false);
        }
        foreach (var iap in goldIAP)
        {
            iap.gameObject.SetActive(false);
        }
    }

    private void UpdateFreeTab()
    {
        FreeElementConfigurators[0].SetAsCompleted(Singleton<Blackboard>.Instance.slot.FacebookDone);
    }

    void OnApplicationPause(bool isPaused)
    {
        if (!isPaused)
        {
            UpdateFreeTab();
        }
    }
}
