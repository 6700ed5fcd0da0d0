/*
 * Shows or hides a shop item's price flag and, when shown, picks one coloured flag image by
 * currency and writes the price or video progress into a label. Init decides visibility from
 * blackboard state. It hides the flag when the Contains check on the item id passes for a
 * non-placeholder player, when the player's model or the global inventory already holds the item,
 * or when the price tier is Unknown. Refresh rewrites the video progress text and saves the
 * blackboard. It reads _item, so Init must run first.
 */
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class FlagComponent : MonoBehaviour
{
    [SerializeField] Image GreenFlag;
    [SerializeField] Image YellowFlag;
    [SerializeField] Image BlueFlag;
    [SerializeField] Text Amount;

    /// <summary>
    /// Set by Init and read by Refresh, so Refresh throws a null reference if it is called before
    /// Init.
    /// </summary>
    private InventoryItem _item;

    public void Init(InventoryItem item)
    {
        _item = item;
        // Finds the model entry whose ID matches the current user player's ID; it is null when
        // none matches, and the item lookup below is then skipped.
        var playerModel = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p => p.ID == Singleton<Blackboard>.Instance.UserPlayer.ID);
        InventoryItemDynamic playerModelInventoryItem = null;
        //playerModelInventoryItem can be null if the player owns part of the model but not this item
        if (playerModel != null)
        {
             playerModelInventoryItem = playerModel.InventoryItems.FirstOrDefault(i => i.GetInventoryItemID().Equals(_item.InventoryItemId));
        }

        var globalInventoryItem = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(_item.InventoryItemId);
        
        // The first matching branch hides the flag, so only an item that passes all three checks
        // reaches the currency switch.
        if (item.InventoryItemId.Contains("Category", "Type") &&
            !Singleton<Blackboard>.Instance.UserPlayer.IsPlaceholder)
        {
            Disable();
        }
        else if (playerModelInventoryItem != null || globalInventoryItem != null)
        {
            Disable();
        }
        else if (_item.buyPrice.tier == PriceTier.Unknown)
        {
            Disable();
        }
        else
        {
            Enable();
            // Each configure method turns on exactly one of the three flag images and turns off
            // the other two.
            switch (item.buyPrice.currency)
            {
                case Currency.Gold:
                    ConfigureGoldFlag(item);
                    break;
                case Currency.Money:
                    ConfigureCashFlag(item);
                    break;
                case Currency.Videos:
                    ConfigureVideoFlag(item);
                    break;
                default:
                    // The flag stays active here, keeping whatever images and text it had before.
                    Debugger.LogError($"Currency {item.buyPrice.currency} not supported when initializing a flag for item {item.administrationId}.");
                    break;
            }
        }
    }

    private void Enable()
    {
        gameObject.SetActive(true);
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }

    public void Refresh()
    {
        var videoCounter = Singleton<Blackboard>.Instance.slot.UnlockItemsWithVideo.GetItem(_item.InventoryItemId);
        // A missing counter counts as zero watched: with a price quantity of 5 the label reads "0
        // / 5", and after 2 videos it reads "2 / 5".
        if (videoCounter == null)
        {
            Amount.text = $"{0} / {_item.buyPrice.quantity}";
        }
        else
        {
            Amount.text = $"{videoCounter.VideosWatched} / {_item.buyPrice.quantity}";
        }
        // Every refresh saves the whole blackboard, not just this item's counter.
        Singleton<Blackboard>.Instance.Save();
    }

    private void ConfigureGoldFlag(InventoryItem item)
    {
        Amount.text = item.buyPrice.quantity.ToString();
        YellowFlag.gameObject.SetActive(true);
        GreenFlag.gameObject.SetActive(false);
        BlueFlag.gameObject.SetActive(false);
    }

    private void ConfigureCashFlag(InventoryItem item)
    {
        Amount.text = item.buyPrice.quantity.ToString();
        YellowFlag.gameObject.SetActive(false);
        GreenFlag.gameObject.SetActive(true);
        BlueFlag.gameObject.SetActive(false);
    }

    private void ConfigureVideoFlag(InventoryItem item)
    {
        // Same counter lookup and "watched / quantity" format as Refresh.
        var videoCounter = Singleton<Blackboard>.Instance.slot.UnlockItemsWithVideo.GetItem(item.InventoryItemId);
        YellowFlag.gameObject.SetActive(false);
        GreenFlag.gameObject.SetActive(false);
        BlueFlag.gameObject.SetActive(true);
        if (videoCounter != null)
        {
            Amount.text = $"{videoCounter.VideosWatched} / {item.buyPrice.quantity.ToString()}";   
        }
        else
        {
            Amount.text = $"{0} / {item.buyPrice.quantity.ToString()}";   
        }
    }
}
