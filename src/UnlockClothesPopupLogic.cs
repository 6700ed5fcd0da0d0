/*
 * Handles the clothes unlock popup. The buy action reads the price and clothes number that the
 * view configurator copied from the window parameters. If the player has enough gold, it sets the
 * matching equipment-unlocked flag, takes the gold, sends an analytics event and closes the popup;
 * otherwise it opens the shop. Before the popup hides, the clothes number is passed to the player
 * of the inventory, whether the inventory is the current window or the current popup.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;
using DebugTools;
#endregion

/// <summary>
/// Unlock clothes popup logic.
/// </summary>
public class UnlockClothesPopupLogic : WindowLogic
{

    /// <summary>
    /// Buy Clothes
    /// </summary>
    public void BuyClothes()
    {
        UnlockClothesPopupViewConfigurator x = Window.WindowViewConfigurator as UnlockClothesPopupViewConfigurator;
        // The price is read back from the label text that DynamicConfigure filled from
        // parameters[1], so that string must be a plain integer: "250" gives 250, and anything
        // else makes int.Parse throw.
        int price = int.Parse(x.price.text);

        // Equal amounts pass, so with 250 gold and a price of 250 the purchase goes ahead and
        // leaves 0.
        if (Singleton<SingletonCurrencyManager>.Instance.Gold >= price)
        {
            // Clothes 1 unlocks the second equipment slot and 2 unlocks the third, so Clothes 1
            // with price 250 sets SecondEquipmentUnlocked.
            switch (x.Clothes)
            { 
                case 1:
                    Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked = true;
                    break;
                case 2:
                    Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked = true;
                    break;
                default:
                    Debugger.LogError("Bad Clothes setting!");
                    break;
            }

            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, price);
            Singleton<SingletonAnalyticsManager>.Instance.ResourceUnlockedUniform(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, price, x.Clothes.ToString());
            Singleton<WindowManager>.Instance.Back(true);
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup);
            Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
        }

    }

    /// <summary>
    /// Return the previous equipment in case if cancelled
    /// </summary>
    /// <param name="window">Window.</param>
    /// <param name="forward">If set to <c>true</c> forward.</param>
    protected override void WindowPreHide(Window window, bool forward)
    {
        UnlockClothesPopupViewConfigurator x = Window.WindowViewConfigurator as UnlockClothesPopupViewConfigurator;

        // The current window is checked first, then the current popup, and PlayerClothes is called
        // on the first InventoryLogic found.
        InventoryLogic inventoryWindow = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as InventoryLogic;

        if (inventoryWindow != null)
        {
            inventoryWindow.player.PlayerClothes(x.Clothes);
        }
        else if (Singleton<WindowManager>.Instance.CurrentPopup != null)
        {
            inventoryWindow = Singleton<WindowManager>.Instance.CurrentPopup.WindowLogic as InventoryLogic;
            if (inventoryWindow != null)
            {
                inventoryWindow.player.PlayerClothes(x.Clothes);
            }
        }
    }
}
