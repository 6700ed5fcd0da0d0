/*
 * A ScriptableObject holding the inventory's Items and Bundles, with lookups by full ID, by
 * administration ID plus optional color and variation tags, by compatibility and by resource path.
 * Bundles are assigned to InventoryItem variables and added to item lists, so they are searched
 * the same way, but only after Items miss unless they are merged as in GetCompatibleItems.
 * GetAssetData links an item to its asset through the shared resource path in the asset database.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;

[System.Serializable]
public class InventoryManagerDatabase : ScriptableObject
{
    // Items list in the database
    public List<InventoryItem> Items = new List<InventoryItem>();

    public List<InventoryBundle> Bundles = new List<InventoryBundle>();

    #region Generic methods 

    public InventoryItem GetItem(InventoryItemID id, bool includeBundles = false)
    {
        // If there exist an Item with the same inventoryItemId in the database we return it, otherwise we return null
        var item = Items.FirstOrDefault(a => a.inventoryItemID == id);

        // Bundles are searched only when asked and only after Items miss, so an item with the same
        // ID hides a bundle.
        if (includeBundles && item == null)
            item = Bundles.FirstOrDefault(a => a.inventoryItemID == id);

        if (item == null)
        {
            Debugger.LogError("Item not found in database: " + id);
            return null;
        }

        return item;
    }

    /// <summary>
    /// This method look for a zoomed version of the item.
    /// </summary>
    /// <param name="adminId">Item identification.</param>
    public InventoryItem GetZoomedItem(string adminId)
    {
        InventoryItem zoomedItem = new InventoryItem();
        
        // A null or empty adminId returns null before any search.
        if (string.IsNullOrEmpty(adminId))
            return null;

        // Matches a "Variation" tag of "Zoom" in any case. Each item checked that has no Variation
        // tag logs a warning from GetTagValue. No match returns null with no log.
        zoomedItem = Items.FirstOrDefault(a => a.administrationId == adminId && 
                                               string.Equals(a.InventoryItemId.GetTagValue("Variation"), "Zoom", System.StringComparison.OrdinalIgnoreCase));

        return zoomedItem;
    }
    
    public InventoryItem GetItem(string adminId, string color =  null, string variation = null, bool includeBundles = false)
    {
        InventoryItem item = new InventoryItem();

        // Each filter applies only when its argument is non-empty, giving four branches. Tag
        // values compare case-insensitively, so GetItem("X", variation: "zoom") finds the item
        // with administration ID X and Variation "Zoom".
        if (!string.IsNullOrEmpty(variation))
        {
            if (!string.IsNullOrEmpty(color))
            {
                item = Items.FirstOrDefault(a => a.administrationId == adminId && 
                                                 string.Equals(a.InventoryItemId.GetTagValue("Color"), color, System.StringComparison.OrdinalIgnoreCase) &&
                                                 string.Equals(a.InventoryItemId.GetTagValue("Variation"), variation, System.StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                item = Items.FirstOrDefault(a => a.administrationId == adminId && 
                                                 string.Equals(a.InventoryItemId.GetTagValue("Variation"), variation, System.StringComparison.OrdinalIgnoreCase));
            }
        }
        else if (!string.IsNullOrEmpty(color))
        {
            item = Items.FirstOrDefault(a => a.administrationId == adminId && 
                                             string.Equals(a.InventoryItemId.GetTagValue("Color"), color, System.StringComparison.OrdinalIgnoreCase));
        }
        else
        {
            item = Items.FirstOrDefault(a => a.administrationId == adminId);
        }
        
        // The bundle fallback matches on the administration ID alone, ignoring color and
        // variation.
        if (includeBundles && item == null)
            item = Bundles.FirstOrDefault(a => a.administrationId == adminId);

        if (item == null)
        {
            Debugger.LogError("Item not found in database: " + adminId);
            return null;
        }

        return item;
    }

    public List<InventoryItem> GetCompatibleItems(InventoryItemID id, bool includeBundles = false)
    {
        // We create a list with all the inventoryItems that are compatible with id param
        var items = Items.Where(a => a.inventoryItemID.IsCompatible(id)).ToList();

        if (includeBundles)
        {
            // Compatible bundles are appended after all compatible items, so items come first in
            // the result.
            var bundles = Bundles.Where(a => a.inventoryItemID.IsCompatible(id)).ToList();

            foreach (var bundle in bundles)
            {
                items.Add(bundle);
            }
        }

        // An empty result logs an error but is still returned as an empty list, never null.
        if (items.Count == 0)
            Debugger.LogError("No compatible items found for id: " + id);

        return items;
    }

    public InventoryItem GetItemWithResourcePath(string resourcePath, bool includeBundles = false)
    {
        // Exact, case-sensitive path match; a miss returns null with no log.
        var item = Items.FirstOrDefault(a => a.resourcePath == resourcePath);

        if (includeBundles && item == null)
            item = Bundles.FirstOrDefault(a => a.resourcePath == resourcePath);

        return item;
    }

    public List<InventoryItem> GetRelatedItems(InventoryItem item)
    {
        List<InventoryItem> related_items = new();
        if (item.relatedBy.Tags.Count > 0)
        {
            // Looks up through the InventoryManager singleton's Database, which loads on first
            // access and need not be this instance. An empty relatedBy returns an empty list.
            related_items = Singleton<InventoryManager>.Instance.Database.GetCompatibleItems(item.relatedBy, false);
        }

        return related_items;
    }

    public AssetData GetAssetData(InventoryItem item)
    {
        // Delegates to the asset database's path lookup, so an item with no matching asset gets
        // null.
        return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAssetWithResourcePath(item.resourcePath);
    }
    #endregion
}
