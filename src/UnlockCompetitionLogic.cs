/*
 * Runs the popup that unlocks a league or a cup for gold. When shown, it caches the window
 * configuration and parses the price from parameters[1] and the competition index from
 * parameters[3]. The buy button uses the configuration's context to choose leagues or tournaments,
 * clears that entry's locked flag, takes the gold, sends analytics, refreshes the window beneath,
 * saves and closes. If the player lacks gold it opens the shop instead. The improve button closes
 * the popup and, once it is hidden, opens the inventory popup.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
using System;
#endregion

/// <summary>
/// Unlock tournament logic.
/// </summary>
public class UnlockCompetitionLogic : WindowLogic
{
    private int Gold;
    private int CompetitionIndex;
    private WindowViewConfiguration windowViewConfiguration;
    /// <summary>
    /// ImproveButton sets this flag and WindowHidden reads it, so the inventory opens only after
    /// this popup is gone. The flag is cleared there so that a later, ordinary close does not
    /// reopen the inventory.
    /// </summary>
    private bool improveButtonPressed = false;

    /// <summary>
    /// Window pre show.
    /// </summary>
    /// <param name="window">Window.</param>
    /// <param name="forward">If set to <c>true</c> forward.</param>
    protected override void WindowPreShow(Window window, bool forward)
    {
        windowViewConfiguration = window.WindowViewConfigurator.Configuration;
        // Both values arrive as strings and must parse as integers; for example "500" and "2" give
        // a price of 500 for entry 2.
        Gold = int.Parse(windowViewConfiguration.parameters[1] as string);
        CompetitionIndex = int.Parse(windowViewConfiguration.parameters[3] as string);
    }

    /// <summary>
    /// Window hidden.
    /// </summary>
    /// <param name="window">Window.</param>
    protected override void WindowHidden(Window window)
    {
        if(improveButtonPressed)
        {
            improveButtonPressed = false;
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InventoryPopup);
        }
    }

    /// <summary>
    /// Improves the button.
    /// </summary>
    public void ImproveButton()
    {
        improveButtonPressed = true;
        Singleton<WindowManager>.Instance.Back(true);
    }

    /// <summary>
    /// Buy button.
    /// </summary>
    public void BuyButton()
    {
        // Equal amounts pass: with 500 gold and a price of 500 the purchase happens.
        if (Singleton<Blackboard>.Instance.slot.Gold >= Gold)
        {
            // This is the window beneath the popup; Refresh is called on it with the unlocked
            // index, so it shows the change before the popup closes.
            WindowLogic currentWindowLogic = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic;
            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, Gold);
            // Only the two unlock contexts are handled; any other context throws
            // IndexOutOfRangeException.
            switch (windowViewConfiguration.Context)
            {
                case WindowContext.UnlockCompetitionLeague:
                    // CompetitionIndex indexes Leagues directly, so it must be within the list's
                    // range.
                    Singleton<Blackboard>.Instance.slot.Leagues[CompetitionIndex].locked = false;

		    var nameleague = Singleton<Blackboard>.Instance.slot.Leagues[CompetitionIndex].name;
		    
                    Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedLeagueDesign(CompetitionIndex.ToString(), SingletonAnalyticsManager.UnlockMode.Purchase);
		    Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedLeague(
                            SingletonAnalyticsManager.resourceCurrency.premiumCurrency,Gold,nameleague);


                    (currentWindowLogic as LeagueWindow).Refresh(CompetitionIndex);
                    break;
                case WindowContext.UnlockCompetitionTournament:
                    Singleton<Blackboard>.Instance.slot.Tournaments[CompetitionIndex].locked = false;

		    var nameCup = Singleton<Blackboard>.Instance.slot.Tournaments[CompetitionIndex].name;
                    Singleton<SingletonAnalyticsManager>.Instance.DesignUnlockedCupDesign(CompetitionIndex.ToString(), SingletonAnalyticsManager.UnlockMode.Purchase);
		    Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedCup(
			    SingletonAnalyticsManager.resourceCurrency.premiumCurrency, Gold, nameCup);		    


                    (currentWindowLogic as TournamentWindow).Refresh(CompetitionIndex);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
            Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("MessageUnlockCupComponent");
            // Saving happens only after the unlock flag and the gold change are both applied, so
            // both are stored together.
            Singleton<Blackboard>.Instance.Save(3);
            Singleton<WindowManager>.Instance.Back(true);
            return;
        }
        else
        {
            // A failed check changes nothing and sends the player to the shop popup.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
            return;
        }
    }
}
