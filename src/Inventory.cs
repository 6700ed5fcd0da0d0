/*
 * Keeps a player's owned items as one list of InventoryItemDynamic entries. Additions stack onto a
 * matching entry when there is one, and otherwise append an Available entry. Bundles are unpacked
 * into their contents. Lookups, removal and the unlocked filters all read the same list. Saving
 * turns each entry into a string and Base64-encodes the BinaryFormatter output, and loading
 * reverses this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using DebugTools;

public class Inventory
{
    /// <summary>
    /// ItemsList and the indexer return this list as-is, so callers can change it without going
    /// through AddItem.
    /// </summary>
    private List<InventoryItemDynamic> items = new List<InventoryItemDynamic>();

    public Inventory()
    {
    }

    /// <summary>
    /// Appends the given entries directly, without stacking duplicates or unpacking bundles.
    /// </summary>
    public Inventory(List<InventoryItemDynamic> itemsIDs)
    {
        SetItems(itemsIDs);
    }

    public List<InventoryItemDynamic> ItemsList
    {
        get { return items; }
    }

    public int Length
    {
        get { return items.Count; }
    }

    public List<InventoryItem> Items()
    {
        return items.Select(item => item.GetItem()).ToList();
    }

    public InventoryItemDynamic this[int index]
    {
        get { return items[index]; }
    }

    private void SetItems(List<InventoryItemDynamic> itemIDs)
    {
        foreach (InventoryItemDynamic item in itemIDs)
        {
            items.Add(item);
        }
    }

    private void SetItems(List<string> itemIDs)
    {
        foreach (string serializedItem in itemIDs)
        {
            InventoryItemDynamic item = new InventoryItemDynamic(serializedItem);
            items.Add(item);
        }
    }

    /// <summary>
    /// Stacks onto the first owned entry whose tags equal the item's ID tags. A new Available entry
    /// with the given amount is created only when no entry matches.
    /// </summary>
    public void AddItem(InventoryItem item, int amount = 1)
    {
        foreach (InventoryItemDynamic ownedItem in items)
        {
            if (item.inventoryItemID.Tags.Equals(ownedItem.Tags))
            {
                ownedItem.Increment(amount);
                return;
            }
        }

        items.Add(new InventoryItemDynamic(item.inventoryItemID, item.administrationId, InventoryItem.States.Available, amount));
    }

    public void AddItem(InventoryItemID item, string administrationId, int amount = 1)
    {
        AddItem(new InventoryItemDynamic(item, administrationId, InventoryItem.States.Available, amount));
    }

    public void AddItems(List<InventoryItemDynamic> items)
    {
        foreach (InventoryItemDynamic item in items)
        {
            AddItem(item);
        }
    }

    /// <summary>
    /// Bundles are never stored themselves. Each bundle tag becomes its own AddItem call, with the
    /// tag's key, administration id and value as quantity, so a bundle inside a bundle is unpacked
    /// too. Other items raise the quantity of the entry GetItem finds, or are copied into a new
    /// Available entry.
    /// </summary>
    public void AddItem(InventoryItemDynamic item)
    {
        InventoryBundle bundle = item.GetItem() as InventoryBundle;
        if (bundle != null)
        {
            foreach (BundleTag bundleTag in bundle.bundleTags)
            {
                AddItem(new InventoryItemDynamic(bundleTag.Key, bundleTag.AdministrationId, InventoryItem.States.Available, bundleTag.Value));
            }
        }
        else
        {
            InventoryItemDynamic ownedItem = GetItem(item);
            if (ownedItem != null)
            {
                ownedItem.Increment(item.Quantity());
            }
            else
            {
                items.Add(new InventoryItemDynamic(item, item.administrationId, InventoryItem.States.Available, item.Quantity()));
            }
        }
    }

    /// <summary>
    /// Appends without stacking or unpacking, so the list can end up with two entries for one item.
    /// </summary>
    public void ForceAddItem(InventoryItemDynamic item)
    {
        items.Add(item);
    }

    /// <summary>
    /// With compatible false the match uses IsCompatible; with true it uses Equals.
    /// </summary>
    public bool HasItem(InventoryItemID id, bool compatible = false)
    {
        if (compatible)
        {
            return items.Any(i => i.Equals(id));
        }

        return items.Any(i => i.IsCompatible(id));
    }

    public bool HasItem(string administrationId)
    {
        return items.FirstOrDefault(i => i.administrationId == administrationId) != null;
    }

    public InventoryItemDynamic GetItem(InventoryItemID item)
    {
        if (HasItem(item, false))
        {
            return items.First(i => i.Equals(item));
        }

        return null;
    }

    public InventoryItemDynamic GetItem(List<Tag> tags)
    {
        // Builds a throwaway ID from the tags, with state Available and quantity 1, only to run
        // the lookup.
        InventoryItemID item = new InventoryItemDynamic(tags, InventoryItem.States.Available, 1);
        if (HasItem(item, false))
        {
            return items.First(i => i.Equals(item));
        }

        return null;
    }

    public List<InventoryItemDynamic> GetUnlockedItems()
    {
        return items.Where(item => item.State == InventoryItem.States.Available).ToList();
    }

    public List<InventoryItemDynamic> GetUnlockedItems(string type, string category, string element)
    {
        // Foot, Hat, Mask and Glasses keep their own Category, and anything else is filed under
        // Body, while Subcategory always holds the given name. For example, category Shirt gives
        // Category Body and Subcategory Shirt.
        InventoryItemID id = new InventoryItemID(new List<Tag>()
        {
            new Tag("Type", type),
            new Tag("Category", category == "Foot" || category == "Hat" || category == "Mask" || category == "Glasses" ? category : "Body"),
            new Tag("Subcategory", category)
        });

        // Free-tier items count as unlocked even when their state is not Available.
        List<InventoryItemDynamic> unlockedItems = items.Where(item =>
            (item.GetItem().buyPrice.tier == PriceTier.Free || item.State == InventoryItem.States.Available) &&
            item.GetInventoryItemID().IsCompatible(id)).ToList();
        return unlockedItems;
    }

    public void RemoveItem(InventoryItemID item)
    {
        if (HasItem(item, false))
        {
            // Removes every compatible entry, not just one. An item not found only produces a
            // warning.
            items.RemoveAll(i => i.IsCompatible(item));
            Debugger.LogVerbose(item + " removed from inventory.", LogColor.White, LogStyle.Default);
        }
        else
        {
            Debugger.LogWarning(item + " not in inventory.", LogColor.White, LogStyle.Default);
        }
    }

    public string ToStringSerialization()
    {
        List<string> serializedItems = new List<string>();
        foreach (InventoryItemDynamic item in items)
        {
            item.GetItem();
            string serializedItem = item.Serialized();
            serializedItems.Add(serializedItem);
        }

        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(ms, serializedItems);
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    public void FromStringDeserialization(string serializedString)
    {
        var toBytes = System.Convert.FromBase64String(serializedString);
        List<string> serializedItems = new List<string>();
        using (MemoryStream ms = new MemoryStream(toBytes))
        {
            // The binder limits which types may appear in the stream. A root object that is not a
            // List<string> makes the as-cast return null, and the load is skipped.
            serializedItems = new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(ms) as List<string>;
        }

        if (serializedItems == null)
            return;

        // Rebuilt entries are appended to the current list rather than replacing it, so loading
        // into a non-empty inventory keeps the earlier entries.
        SetItems(serializedItems);
    }
}
