/*
 * Keeps the colour of related body parts consistent. When an item whose subcategory is in the
 * given list is chosen, every other listed subcategory gets an equipped item of the same colour,
 * and the element of the player's current part there is kept. A missing item is looked for first
 * in the player's part inventory, then in the slot's global inventory, and last in the inventory
 * database, whose match is also added to the global inventory. Afterwards every item in each
 * touched subcategory that does not match its element and colour becomes Available, and the colour
 * is stored as the player's Skin. All player data is read and changed through Blackboard.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;

public class InventoryElementButtonIntegrityChecker : MonoBehaviour
{
    /// <summary>
    /// Does nothing if the item has no subcategory tag, if its subcategory is not in the list, or
    /// if it lacks a colour or element tag. Example: with subcategories Head and Arms and an item
    /// tagged Subcategory Head and Color Red, Arms gets the Red variant of its current element
    /// equipped, and then both subcategories are cleaned up.
    /// </summary>
    public void CheckInventoryColorIntegrity(InventoryItem item, List<string> subcategories)
    {
        string itemSubcategory = item.InventoryItemId.GetTagValue("Subcategory");
        
        if (!string.IsNullOrEmpty(itemSubcategory) && (subcategories != null && subcategories.Contains(itemSubcategory)))
        {
            string itemColor = item.InventoryItemId.GetTagValue("Color");
            string itemElement = item.InventoryItemId.GetTagValue("Element");
            
            if (!string.IsNullOrEmpty(itemColor) && !string.IsNullOrEmpty(itemElement))
            {
                List<InventoryItemDynamic> equippedItems = new List<InventoryItemDynamic>();
                // The chosen item goes in as a new dynamic copy with its current state; later
                // steps read only its tags.
                equippedItems.Add(new InventoryItemDynamic(item.InventoryItemId, item.administrationId, item.state, 1));
                
                foreach (string subcategory in subcategories)
                {
                    // The chosen item's own subcategory is skipped because that item is already in
                    // the list.
                    if (!subcategory.Equals(itemSubcategory))
                    {
                        InventoryItemDynamic equippedItem = GetOrAddEquippedItemOfSubcategory(subcategory, itemColor);

                        if (equippedItem != null)
                        {
                            equippedItems.Add(equippedItem);
                        }
                    }
                }

                // Runs after all the variants are marked Equipped, so the cleanup finds them and
                // keeps them.
                ModifyItems(equippedItems, itemColor, InventoryItem.States.Equipped, InventoryItem.States.Available);
            }
        }
    }

    protected InventoryItemDynamic GetOrAddEquippedItemOfSubcategory(string subcategory, string color)
    {
        return AddInventoryItemIfNeeded(subcategory, color);
    }

    protected void ModifyItems(List<InventoryItemDynamic> items, string color, InventoryItem.States thisState,
        InventoryItem.States othersState)
    {
        if (items != null && items.Count > 0 && !string.IsNullOrEmpty(color))
        {
            foreach (InventoryItemDynamic item in items)
            {
                string itemElement = item.GetTagValue("Element");
                string itemSubcategory = item.GetTagValue("Subcategory");
                SetAllCategoryItemsState(itemElement, itemSubcategory, color, thisState, othersState);
            }
        }
    }

    protected InventoryItemDynamic AddInventoryItemIfNeeded(string subcategory, string color)
    {
        InventoryItemDynamic newInventoryItem = null;
        InventoryItemID inventoryItemId = null;
        
        // The element comes from the player's current part whose asset category equals the
        // subcategory, so only the colour changes.
        AssetData inventoryItemDictionary =
            Blackboard.Instance.UserPlayer.Parts.FirstOrDefault(asset =>
                asset.AssetId.Category == subcategory);
        if (inventoryItemDictionary == null)
        {
            return null;
        }
        string element = inventoryItemDictionary.AssetId.Element;

        PlayerModelDynamicParts playerData =
            Blackboard.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p =>
                p.ID == Blackboard.Instance.UserPlayer.ID);

        newInventoryItem = playerData.InventoryItems.FirstOrDefault(i => i.GetInventoryItemID().GetTagValue("Subcategory").Equals(subcategory) &&
                i.GetInventoryItemID().GetTagValue("Element").Equals(element) &&
                i.GetInventoryItemID().GetTagValue("Color").Equals(color));

        if (newInventoryItem == null)
        {
            // Global and database items must also match the Type tag, with the player's gender as
            // its value.
            string type = playerData.Gender.ToString();
            if (Blackboard.Instance.slot.GlobalInventory != null)
            {
                InventoryItem globalItem = Blackboard.Instance.slot.GlobalInventory.Items()
                    .FirstOrDefault(i => i.inventoryItemID.GetTagValue("Type").Equals(type) &&
                         i.inventoryItemID.GetTagValue("Subcategory").Equals(subcategory) &&
                         i.inventoryItemID.GetTagValue("Element").Equals(element) &&
                         i.inventoryItemID.GetTagValue("Color").Equals(color));

                if (globalItem == null)
                {
                    globalItem = Singleton<InventoryManager>.Instance.Database.Items.FirstOrDefault(i =>
                         i.inventoryItemID.GetTagValue("Type").Equals(type) &&
                         i.inventoryItemID.GetTagValue("Subcategory").Equals(subcategory) &&
                         i.inventoryItemID.GetTagValue("Element").Equals(element) &&
                         i.inventoryItemID.GetTagValue("Color").Equals(color));
                    if (globalItem == null)
                    {
                        return null;
                    }
                    Blackboard.Instance.slot.GlobalInventory.AddItem(new InventoryItemDynamic(globalItem.InventoryItemId, globalItem.administrationId, InventoryItem.States.Available, 1));
                }

                // The found item is marked Equipped and wrapped in a new Equipped dynamic item,
                // which joins the player's part inventory below.
                globalItem.state = InventoryItem.States.Equipped;
                inventoryItemId = globalItem.InventoryItemId;
                newInventoryItem = new InventoryItemDynamic(inventoryItemId, globalItem.administrationId, InventoryItem.States.Equipped, 1);
            }
            
            playerData.InventoryItems.Add(newInventoryItem);
        }
        else
        {
            newInventoryItem.State = InventoryItem.States.Equipped;
            inventoryItemId = newInventoryItem.GetInventoryItemID();
        }
        
        // The administration ID check keeps duplicates out of the user's inventory when the same
        // variant is equipped again.
        if (!Blackboard.Instance.UserPlayer.Inventory.HasItem(newInventoryItem.administrationId))
        {
            Blackboard.Instance.UserPlayer.Inventory.AddItem(newInventoryItem);
        }
        
        return newInventoryItem;
    }

    protected void SetAllCategoryItemsState(string elementName, string subcategory, string color,
        InventoryItem.States thisState, InventoryItem.States othersState)
    {
        if (!string.IsNullOrEmpty(elementName) && !string.IsNullOrEmpty(subcategory) && !string.IsNullOrEmpty(color))
        {
            PlayerModelDynamicParts player = Blackboard.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p =>
                p.ID == Blackboard.Instance.UserPlayer.ID);
            // Skin is set to the colour on every call; all calls from one check pass the same
            // colour.
            player.Skin = color;

            List<InventoryItemDynamic> itemsToUpdate = player.InventoryItems
                .Where(i => i.GetInventoryItemID().Contains("Subcategory", subcategory))
                .ToList();
            
            foreach (InventoryItemDynamic itemToUpdate in itemsToUpdate)
            {
                string tempElement = itemToUpdate.GetTagValue("Element");
                string tempColor = itemToUpdate.GetTagValue("Color");

                // Items matching both element and colour keep their state, so the variant equipped
                // earlier stays Equipped. Every other item in the subcategory becomes Available.
                if (!string.IsNullOrEmpty(tempElement) && tempElement.Equals(elementName) && !string.IsNullOrEmpty(tempColor) && tempColor.Equals(color))
                {
                    continue;
                }

                itemToUpdate.State = InventoryItem.States.Available;
            }
        }
    }
}
