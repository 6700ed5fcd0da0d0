/*
 * Inventory items: the selection states the editor's buttons move through, and the price tiers that
 * decide which database items a player may use without owning them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the constructor and Dispose wrap every test,
    /// each with its own resources folder.
    /// </summary>
    public class InventoryItemTests : IDisposable
    {
        /// <summary>
        /// Two hats that differ only in price: Hat_1 is in the Free tier at 0 gold, Hat_2 costs 50
        /// gold with tier Unknown.
        /// </summary>
        private const string Database = @"{""type"": ""InventoryManagerDatabase"", ""fields"": {""Items"": [
            {""name"": ""Hat_1"", ""administrationId"": ""male-hat-hat_1"", ""buyPrice"": {""currency"": ""Gold"", ""quantity"": 0, ""tier"": ""Free""},
             ""inventoryItemID"": {""Tags"": [{""Key"": ""Zone"", ""Value"": ""Inventory""}, {""Key"": ""Type"", ""Value"": ""Male""}, {""Key"": ""Category"", ""Value"": ""Hat""}, {""Key"": ""Subcategory"", ""Value"": ""Hat""}, {""Key"": ""Element"", ""Value"": ""Hat_1""}]}},
            {""name"": ""Hat_2"", ""administrationId"": ""male-hat-hat_2"", ""buyPrice"": {""currency"": ""Gold"", ""quantity"": 50, ""tier"": ""Unknown""},
             ""inventoryItemID"": {""Tags"": [{""Key"": ""Zone"", ""Value"": ""Inventory""}, {""Key"": ""Type"", ""Value"": ""Male""}, {""Key"": ""Category"", ""Value"": ""Hat""}, {""Key"": ""Subcategory"", ""Value"": ""Hat""}, {""Key"": ""Element"", ""Value"": ""Hat_2""}]}}
        ]}}";

        private readonly string resources;

        /// <summary>
        /// The world is reset first; then a folder with a unique name receives the database file
        /// and RESOURCES_PATH is set to it, and the second test reads these two hats back through
        /// InventoryManager.
        /// </summary>
        public InventoryItemTests()
        {
            Host.Reset();
            resources = Path.Combine(Path.GetTempPath(), "inv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(resources);
            File.WriteAllText(Path.Combine(resources, "InventoryManagerDatabase.asset.json"), Database);
            Environment.SetEnvironmentVariable("RESOURCES_PATH", resources);
        }

        public void Dispose()
        {
            // The variable is cleared before the folder is deleted, so nothing later in the
            // process is pointed at a folder that no longer exists.
            Environment.SetEnvironmentVariable("RESOURCES_PATH", null);
            Directory.Delete(resources, true);
        }

        [Fact]
        public void PreviewIsDiscardedOnlyFromSelectedAndResetRestoresInitialState()
        {
            // The item is built directly, with no database, and starts in the preview state
            // Selected.
            InventoryItem item = new InventoryItem { initialState = InventoryItem.States.Available, state = InventoryItem.States.Selected };
            item.DiscardPreview();
            Assert.Equal(InventoryItem.States.Available, item.state);

            // Equipped is not a preview, so DiscardPreview leaves it unchanged.
            item.state = InventoryItem.States.Equipped;
            item.DiscardPreview();
            Assert.Equal(InventoryItem.States.Equipped, item.state);

            // ResetState goes back to initialState from any state, here from Equipped.
            item.ResetState();
            Assert.Equal(InventoryItem.States.Available, item.state);
        }

        [Fact]
        public void FreeTierItemsAreUnlockedWithoutBeingOwned()
        {
            InventoryManagerDatabase database = Singleton<InventoryManager>.Instance.Database;
            InventoryItem priced = database.GetItem("male-hat-hat_2");
            Assert.Equal(Currency.Gold, priced.buyPrice.currency);
            Assert.Equal(50, priced.buyPrice.quantity);

            // Every item enters the inventory as Unselected, so none of them counts as owned or
            // available.
            Inventory inventory = new Inventory(database.Items
                .Select(i => new InventoryItemDynamic(i.InventoryItemId, i.administrationId, InventoryItem.States.Unselected))
                .ToList());
            // Only Hat_1 is unlocked, through its Free tier; Hat_2 still needs its 50 gold.
            Assert.Equal(new[] { "Hat_1" }, inventory.GetUnlockedItems("Male", "Hat", string.Empty).Select(i => i.GetItem().name));

            // Making the second entry Available unlocks it as well, so an item is unlocked either
            // by the Free tier or by its state.
            inventory.ItemsList[1].State = InventoryItem.States.Available;
            Assert.Equal(2, inventory.GetUnlockedItems("Male", "Hat", string.Empty).Count);
        }
    }
}
