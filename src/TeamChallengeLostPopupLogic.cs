using ElmeNex.Core.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamChallengeLostPopupLogic : WindowLogic
{
    private bool exitPressed = false;
    private bool purchaseCompleted = false;
    private int gemsPrice;

    public void ExitPressed()
    {
        exitPressed = true;
        Singleton<WindowManager>.Instance.Back(true);
    }

    public void PurchasePressed()
    {
        Singleton<GameManager>.Instance.RestartTeamChallengeMatch();
        WasteGemsToRetry();
    }

    protected override void WindowHidden(Window window)
    {
        if (exitPressed && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            if (SceneManager.GetActiveScene().name == "Main Scene")
            {
                //Order for unloading resources (picture and transition)
                Singleton<Blackboard>.Instance.selectedStadiumSprite = null;
                Resources.UnloadAsset(Singleton<Blackboard>.Instance.selectedStadiumSprite);

                Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
                SceneManager.LoadScene("Loader Scene");
            }
        }
        else if (purchaseCompleted && Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
        {
            if (SceneManager.GetActiveScene().name == "Main Scene")
            {
                Singleton<Blackboard>.Instance.slot.TeamChallengeWon = false;
                SceneManager.LoadScene("Main Scene");
            }
        }
    }

    private void WasteGemsToRetry()
    {
        gemsPrice = (int)Window.WindowViewConfigurator.Configuration.parameters[4];

        if (!Singleton<SingletonInAppManager>.Instance.Purchasing)
        {
            if (gemsPrice <= Singleton<SingletonCurrencyManager>.Instance.Gold)
            {
                Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, gemsPrice, CurrencyContext.NoIAP);
                Singleton<SingletonAnalyticsManager>.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, gemsPrice);
                purchaseCompleted = true;
                Singleton<WindowManager>.Instance.Back(true);
            }
            else
            {
                int missingGold = gemsPrice - Singleton<SingletonCurrencyManager>.Instance.Gold;
                Singleton<SingletonInAppManager>.Instance.SuggestedIAP = Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, missingGold);
                IAPCurrency newcurrecyIAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance.SuggestedIAP) as IAPCurrency;
                
                string str = Localization.Get("GEMSIAPOFFERED");
                str = str.Replace("GEMSNEEDED", missingGold.ToString());
                str = str.Replace("GEMSOFFERED", newcurrecyIAP.TotalUnits.ToString());
                str = str.Replace("PRICE", newcurrecyIAP.Price.ToString());

                Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup, new WindowViewConfiguration(WindowContext.SuggestGemsPurchase, new List<object>() { Localization.Get("NOTENOUGHGEMS"), str, Localization.Get("Buy"), Localization.Get("Cancel") }));
            }
        }
    }
}
