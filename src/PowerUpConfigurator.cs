/*
 * Fills one row of a power-up list and handles its buttons. SetPowerUpByIndex looks up the row's
 * item in the current save slot's global inventory and puts the row in one of three looks:
 * currently selected (owned, and its Element tag matches the user's chosen power-up), owned and
 * selectable, or locked with a price and a buy button. Activate and Buy both write the slot's
 * SelectedPowerup and then ask the open PowerUpSelectionPopupLogic popup to update its list.
 * Update marks the row's unseen badge as seen once the logo is under the centre of the screen.
 */
using System.Linq;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpConfigurator : MonoBehaviour
{
    [SerializeField] private Text namelabel;
    [SerializeField] private Text amountLabel;
    [SerializeField] private Text amountToBuyLabel;
    [SerializeField] private Text price;
    [SerializeField] private Image priceBackground;
    [SerializeField] private Image priceImage;
    [SerializeField] private Image logo;
    [SerializeField] private BadgeManager unseenBadge;
    
    [SerializeField] private Sprite GoldSprite;
    [SerializeField] private Sprite MoneySprite;
    [SerializeField] private Sprite GoldBackground;
    [SerializeField] private Sprite MoneyBackground;

    [SerializeField] private GameObject activated;
    [SerializeField] private GameObject locked;
    [SerializeField] private GameObject visualCounter;
    [SerializeField] private GameObject selectButton;
    [SerializeField] private GameObject selectedButton;
    [SerializeField] private GameObject buyButton;
        
    /// <summary>
    /// The two-argument SetPowerUpByIndex builds this item and every other method reads it, so that
    /// overload must run first.
    /// </summary>
    private InventoryItemDynamic item;
    /// <summary>
    /// Parent RectTransform, fetched on the first Update and kept after that.
    /// </summary>
    private RectTransform _scrollRectContent;
        
    public void SetPowerUpByIndex(InventoryItem item, InventoryItem.States state)
    {
        // Wraps the inventory id, administration id and requested state into a dynamic item, then
        // redraws through the parameterless overload.
        this.item = new InventoryItemDynamic(item.InventoryItemId, item.administrationId, state);
            
        SetPowerUpByIndex();
    }
        
    /// <summary>
    /// Redraws the whole row from the stored item, so it can run again after the inventory or the
    /// selection changes. The optional references (counter, buttons, lock and activated markers,
    /// price parts, badge) are null-checked, so a prefab can leave them unassigned.
    /// </summary>
    public void SetPowerUpByIndex() {
            
        namelabel.text = this.item.GetItem().name;
            
        // Loads the logo sprite from Resources by the item's resourcePath on every redraw.
        this.logo.sprite = (Sprite)Resources.Load((this.item.GetItem()).resourcePath, typeof(Sprite));
            
        var inventoryPowerup = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(this.item);
            
        if (this.visualCounter != null) {
            this.visualCounter.SetActive(true);
        }
        // An item that is not in the inventory shows 0 and takes the locked branch below, the same
        // as one owned with quantity 0.
        this.amountLabel.text = (inventoryPowerup == null ? 0 : inventoryPowerup.Quantity()).ToString();
        if (inventoryPowerup != null && inventoryPowerup.Quantity() > 0) {
            // The row counts as selected when its Element tag equals the privateName of the user's
            // power-up entry on the Blackboard.
            if (this.item.GetTagValue("Element") == Singleton<Blackboard>.Instance.userPowerUpEntry["privateName"]) {
                ThePowerUpIsCurrentlySelected();
            }
            else
            {
                ThePowerUpIsUnlockedAndCanBeSelected();
            }
        }
        else
        {
            // Not owned: the select and selected states are hidden, and the lock, the buy button
            // and the price are shown.
            if (this.selectedButton != null) {
                this.selectedButton.SetActive(false);
            }
            if (this.activated != null) {
                this.activated.SetActive(false);
            }
                
            if (this.selectButton != null) {
                this.selectButton.SetActive(false);
            }
            if (this.buyButton != null) {
                this.buyButton.SetActive(true);
            }

            if (this.locked != null) {
                this.locked.SetActive(true);
            }
            if (this.price != null) {
                this.price.text = this.item.GetItem().buyPrice.quantity.ToString();
            }
                
            if (this.priceImage != null)
            {
                // The currency sets both the price icon and its background. Any other currency
                // only logs a warning and keeps the sprites already in place.
                switch (this.item.GetItem().buyPrice.currency)
                {
                    case ElmeNex.Core.SaveGame.Currency.Gold:
                        this.priceImage.sprite = this.GoldSprite;
                        this.priceBackground.sprite = this.GoldBackground;
                        break;
                    case ElmeNex.Core.SaveGame.Currency.Money:
                        this.priceImage.sprite = this.MoneySprite;
                        this.priceBackground.sprite = this.MoneyBackground;
                        break;
                    default:
                        DebugTools.Debugger.LogWarning(string.Format("Unsupported currency {0} for item {1}.",this.item.GetItem().buyPrice.currency , this.item.GetItem().administrationId), 0, 0);
                        break;
                }
            }

            if (this.amountToBuyLabel != null)
            {
                // PACKOF is a localized format string that receives the item's units; for example,
                // units 5 fills {0} with 5.
                this.amountToBuyLabel.text = string.Format(Localization.Get("PACKOF"), this.item.GetItem().units);
            }
        }

        // The badge is optional, and a row without one does no unseen tracking.
        if (unseenBadge == null)
            return;
        
        unseenBadge.Init(item.GetItem());
        unseenBadge.Refresh();
    }

    private void ThePowerUpIsCurrentlySelected()
    {
        if (this.locked != null)
            this.locked.SetActive(false);
        if (this.activated != null)
            this.activated.SetActive(true);

        if (this.selectedButton != null)
            this.selectedButton.SetActive(true);
        if (this.selectButton != null)
            this.selectButton.SetActive(false);

        if (this.buyButton != null)
            this.buyButton.SetActive(false);
    }

    private void ThePowerUpIsUnlockedAndCanBeSelected()
    {
        if (this.activated != null)
            this.activated.SetActive(false);

        if (this.selectedButton != null)
            this.selectedButton.SetActive(false);
                
        if (this.selectButton != null)
            this.selectButton.SetActive(true);

        if (this.buyButton != null)
            this.buyButton.SetActive(false);
                
        if (this.locked != null)
            this.locked.SetActive(false);
    }

    /// <summary>
    /// Plays the select sound, stores the chosen power-up id and refreshes the list. If the unseen
    /// badge is showing, it also removes the item from the slot's UnseenInventory and marks the
    /// badge as seen.
    /// </summary>
    public void Activate()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_PowerUp_Select");
        // Takes the id from the Constants.powerUpsDictionary entry whose privateName equals this
        // item's Element tag and parses it as an int. First throws if no entry matches, and
        // int.Parse throws if the id is not numeric.
        Singleton<Blackboard>.Instance.slot.SelectedPowerup = int.Parse(Constants.powerUpsDictionary.First(x => x["privateName"].Equals(item.GetTagValue("Element")))["id"]);
            
        UpdateList();

        if (!unseenBadge.gameObject.activeSelf) return;
            
        Singleton<Blackboard>.Instance.slot.UnseenInventory.RemoveItem(item.GetInventoryItemID());
        unseenBadge.MarkAsSeen();
    }
        
    private void Update()
    {
        if (_scrollRectContent == null)
            _scrollRectContent = transform.parent.gameObject.GetComponent<RectTransform>();
        
        var logoTransform = logo.rectTransform;
        var center = new Vector2(Screen.width * .5f, Screen.height * .5f);

        // The row counts as seen only when the logo rectangle, as Camera.main sees it, contains
        // the screen centre; on a 1080x1920 screen that point is (540, 960). Scrolling the row to
        // the middle therefore clears the badge.
        if (!RectTransformUtility.RectangleContainsScreenPoint(logoTransform, center, Camera.main)) return;
        // Once the badge is hidden, this check stops the removal from repeating every frame.
        if (!unseenBadge.gameObject.activeSelf) return;

        Singleton<Blackboard>.Instance.slot.UnseenInventory.RemoveItem(item.GetInventoryItemID());
        unseenBadge.MarkAsSeen();
    }

    /// <summary>
    /// Buys in the item's price currency if the currency manager's balance covers
    /// buyPrice.quantity. Otherwise it sends the player to a popup where they can get more of that
    /// currency.
    /// </summary>
    public void Buy()
    {
        switch (this.item.GetItem().buyPrice.currency)
        {
            case ElmeNex.Core.SaveGame.Currency.Money:
                if (Singleton<SingletonCurrencyManager>.Instance.Money >= this.item.GetItem().buyPrice.quantity)
                {
                    BuyAndUnlockPowerUp();                       
                }
                else
                {
                    // The shortfall is the exchange popup's single argument; for example, a price
                    // of 500 with 300 Money gives 200.
                    var arguments = new System.Collections.Generic.List<object>(1);
                    arguments.Add(this.item.GetItem().buyPrice.quantity - Singleton<Blackboard>.Instance.slot.Money);

                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.ExchangeMoneyPopup, new WindowViewConfiguration(WindowContext.ExchangeMoney, arguments));
                }
                break;
            case ElmeNex.Core.SaveGame.Currency.Gold:
                if (Singleton<SingletonCurrencyManager>.Instance.Gold >= this.item.GetItem().buyPrice.quantity)
                {
                    BuyAndUnlockPowerUp();                       
                }
                else
                {                           
                    // With too little Gold, this opens the shop popup with no configuration and
                    // sends a shop-access analytics event.
                    Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, null);
                    Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
                }
                break;
            default:
                DebugTools.Debugger.LogWarning(string.Format("Unable to buy the power up {0} with currency type {1}", this.item.GetItem().administrationId,this.item.GetItem().buyPrice.currency),0, 0);
                break;
        }
    }
        
    /// <summary>
    /// The order matters. The inventory is checked first, so nothing is charged when it is null.
    /// Items are added before the price is taken. The save and the list update run last, so they
    /// see the new quantity and selection.
    /// </summary>
    private void BuyAndUnlockPowerUp()
    {
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_PowerUp_Select");
            
        if (Singleton<Blackboard>.Instance.slot.GlobalInventory == null)
        {
            DebugTools.Debugger.LogError(string.Format("GlobalInventory is null at this point. Won't buy the power up {0}.", this.item.GetItem().name), 0, 0);
            return;
        }

        // Adds the item's pack size (units), not a single item, under its administration id.
        Singleton<Blackboard>.Instance.slot.GlobalInventory.AddItem(this.item, this.item.administrationId, this.item.GetItem().units);

        Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, this.item.GetItem().buyPrice.currency, this.item.GetItem().buyPrice.quantity, CurrencyContext.NoIAP);
            
        // Money purchases are reported as mainCurrency, and every other currency stays
        // premiumCurrency.
        SingletonAnalyticsManager.resourceCurrency currency = SingletonAnalyticsManager.resourceCurrency.premiumCurrency;

        if (this.item.GetItem().buyPrice.currency == ElmeNex.Core.SaveGame.Currency.Money)
        {
            currency = SingletonAnalyticsManager.resourceCurrency.mainCurrency;
        }
            
        Singleton<SingletonAnalyticsManager>.Instance.ResourcePowerUpPurchased(currency, this.item.GetItem().name, this.item.GetItem().buyPrice.quantity);

        // The voice clip name is built from the Element tag, so each element needs a matching
        // sound entry.
        Singleton<SoundManager>.Instance.playSfx("FX_Power_Voice_" + item.GetTagValue("Element"));
        // A bought power-up becomes the selected one, found by the same lookup as in Activate.
        Singleton<Blackboard>.Instance.slot.SelectedPowerup = int.Parse(Constants.powerUpsDictionary.First(x => x["privateName"].Equals(item.GetTagValue("Element")))["id"]);
            
        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("PowerUpScrollElement");
        Singleton<Blackboard>.Instance.Save(4);
        UpdateList();
    }

    /// <summary>
    /// Updates the list only when the current popup's logic is a PowerUpSelectionPopupLogic;
    /// otherwise it does nothing.
    /// </summary>
    private void UpdateList()
    {
        var popup = Singleton<WindowManager>.Instance.CurrentPopup.WindowLogic as PowerUpSelectionPopupLogic;
        if (popup == null)
            return;
            
        popup.UpdateList();
    }
}
