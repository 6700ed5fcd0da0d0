using ElmeNex.Core.Utils;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;
using DebugTools;

public class InventoryManager : PersistentSingleton<InventoryManager>
{
    // Inventory manager database
    private InventoryManagerDatabase _database;
    
    private bool initialized;

    #region Database
    public InventoryManagerDatabase Database
    {
        get
        {
            if (!initialized)
                Init();

            return _database;
        }
        set
        {
            _database = value;
        }
    }
    #endregion

    #region Init

    public void Init()
    {
        if (initialized)
        {
            Debugger.LogWarning("InventoryManager already initialized. Skipping.");
            return;
        }

        // Load database
        _database = Resources.Load(typeof(InventoryManagerDatabase).ToString(), typeof(InventoryManagerDatabase)) as InventoryManagerDatabase;
        if (_database == null)
        {
            Debugger.LogError("InventoryManagerDatabase not found please check if it exits or generate a new one via editor.");
            return;
        }

        initialized = true;
    }
    #endregion

   public void AddItem(InventoryItem item)
   {
       if (item.relatedBy.Tags.Count > 0)
       {
           List<InventoryItem> related_items = Singleton<InventoryManager>.Instance.Database.GetCompatibleItems(item.relatedBy, false);

           foreach (InventoryItem related_item in related_items)
           {
               AddInventoryItem(related_item);
           }
       }
       else
       {
           AddInventoryItem(item);
       }
   }

    private void AddInventoryItem(InventoryItem item)
    {
        // We Search a possible existing item with the same ID in user inventory
        var invItem = Singleton<Blackboard>.Instance.slot.GlobalInventory.GetItem(item.InventoryItemId.Tags);

        // If there is no item the item do not exists in ser inventoy yet
        if (invItem == null)
        {
            // We create a copy in inventory to not change the database list
            var itemToAdd = new InventoryItemDynamic(item.InventoryItemId, item.administrationId, InventoryItem.States.Available, item.units);
            Singleton<Blackboard>.Instance.slot.GlobalInventory.AddItem(itemToAdd);
        }
        else
        {
            // If the item is consumable we just increment the units
            if (item.consumable)
            {
                invItem.Increment(item.units);
            }
        }

        Singleton<HeadSoccerDatabaseManager>.Instance.
                    HeadSoccerDatabase.AddPlayerModelDynamicPartsData(
                    Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList);
        
        // if the item is dressable we create a player to be used as a shop visual representation and add him to the registries
        if (item.inventoryItemID.Contains("Subcategory", "Male") || item.inventoryItemID.Contains("Subcategory", "Female"))
        {
            PlayerModel newPlayer = new PlayerModel(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase, Singleton<Blackboard>.Instance.UserPlayer.TeamId);
            newPlayer.ID = Singleton<Blackboard>.Instance.slot.PlayerModelDynamicPartsList.Last().ID;
            newPlayer.ID--;
            newPlayer.UserSkills = new SkillSet();
            Singleton<Blackboard>.Instance.UserPlayer = newPlayer;
            Singleton<Blackboard>.Instance.Save();
        }
    }
}
