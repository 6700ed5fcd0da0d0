/*
 * The player editor and the inventory, from the main menu's editor button: a new player bought for
 * gold, renamed, its parts and colours chosen, kept in the slot across a restart; a saved player
 * renamed after a restart; parts bought with gold, money or videos; kits 2 and 3 unlocked for gold;
 * power-ups bought with money, or with gold exchanged for the missing money, and selected.
 */
using System.Collections.Generic;
using System.Linq;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    /// <summary>
    /// All tests share the one world and run one at a time; the helpers find live components and
    /// drive them the way a player's taps would.
    /// </summary>
    public class PlayerEditorTests
    {
        /// <summary>
        /// Only components that are active and enabled count, and the first of them is taken; First
        /// throws when there is none, which fails the test at that step.
        /// </summary>
        private static T Live<T>() where T : Behaviour
        {
            return Object.FindObjectsOfType<T>().First(c => c.isActiveAndEnabled);
        }

        /// <summary>Main's editor button, past the first-time tutorial and info popups.</summary>
        internal static void OpenPlayerSelection()
        {
            StartWorld.Tap<Main>("GoToPlayerEditor");
            // One unit of running lets the editor open and show its first-time popups; Escape then
            // dismisses the info popup, Exit dismisses the tutorial, and the assert checks that no
            // popup is left.
            Host.Run(1);
            StartWorld.Press("Escape");
            StartWorld.Tap<PlayerEditorTutorialPopupLogic>("Exit");
            Assert.Equal((WindowId.PlayerEditorPlayerSelection, WindowId.None), (StartWorld.Window, StartWorld.Popup));
        }

        private static void OpenSubcategory(string subcategory)
        {
            // The subcategory is changed on the live selector directly, and a unit of running lets
            // its elements be built before Press searches them.
            Live<InventorySelector>().ChangeSubcategory(subcategory);
            Host.Run(1);
        }

        /// <summary>Scrolls the element of that name to the centre and presses it.</summary>
        private static void Press(string element)
        {
            // Buttons are matched by their item's name among the live ones; half a unit of running
            // lets the selection, and any purchase or popup it starts, take effect.
            Object.FindObjectsOfType<InventoryElementButton>().First(b => b.isActiveAndEnabled && b.Item.name == element).CenterAndSelect(false);
            Host.Run(0.5f);
        }

        private static List<string> Equipped(int playerId)
        {
            // Single fails unless exactly one player in the slot has that ID. Each entry reads
            // administrationId:Color, so an item without a Color value ends in a bare colon, as
            // the mouth does below.
            return Blackboard.Instance.slot.PlayerModelDynamicPartsList.Single(p => p.ID == playerId).InventoryItems
                .Where(i => i.State == InventoryItem.States.Equipped)
                .Select(i => i.administrationId + ":" + i.GetInventoryItemID().GetTagValue("Color")).ToList();
        }

        [Fact]
        public void NewPlayerIsEditedAndComesBackAfterRestart()
        {
            StartWorld.StartAtMain();
            // The 60 gold covers the new player: buying it below leaves 10 gold, so it costs 50,
            // and money stays at 600.
            Blackboard.Instance.slot.Gold = 60;
            OpenPlayerSelection();
            // Two taps on NextEditedPlayer move the selection onto a placeholder, an empty spot
            // for a new player.
            StartWorld.Tap<EditorNameController>("NextEditedPlayer");
            StartWorld.Tap<EditorNameController>("NextEditedPlayer");
            Assert.True(Blackboard.Instance.UserPlayer.IsPlaceholder);
            // The ID is kept because the checks after the restart look the player up in the slot
            // by it.
            int id = Blackboard.Instance.UserPlayer.ID;

            // Pressing Male on the placeholder buys the player, which then stops being a
            // placeholder.
            Press("Male");
            Assert.False(Blackboard.Instance.UserPlayer.IsPlaceholder);
            StartWorld.AssertCurrency(10, 600);

            StartWorld.Tap<PlayerEditorPlayerSelectionLogic>("GoToNext");
            Host.Run(1);
            Assert.Equal(WindowId.PlayerEditor, StartWorld.Window);
            // The name is emptied before NameChanged; after the restart the player is named
            // PLAYER, so an empty entry is stored under that name.
            Live<EditorNameController>().input.text = string.Empty;
            StartWorld.Tap<EditorNameController>("NameChanged");
            // For each part, one Next changes the colour before the element is chosen; Hair takes
            // element 18, the others element 1.
            foreach (string part in new[] { "Head", "Hair", "Eye", "Beard" })
            {
                OpenSubcategory(part);
                StartWorld.Tap<ColorSelectorController>("Next");
                Press(part + "_" + (part == "Hair" ? "18" : "1"));
            }
            OpenSubcategory("Mouth");
            Press("Mouth_2");
            // This block costs 400 money and no gold, 600 down to 200; Mouth_2 is bought, as the
            // inventory check after the restart shows.
            StartWorld.AssertCurrency(10, 200);

            // Save comes before Restart because the restarted world starts from what was saved.
            StartWorld.Save();
            StartWorld.Restart();
            PlayerModelDynamicParts player = Blackboard.Instance.slot.PlayerModelDynamicPartsList.Single(p => p.ID == id);
            Assert.Equal(("PLAYER", false, "Black"), (player.Name, player.IsPlaceholder, player.Skin));
            // The list is sorted, so the order of parts in the slot does not matter; the nose was
            // never chosen in this test and keeps nose_1 in Black.
            Assert.Equal(new[] { "male-beard-beard_1:HairBlond", "male-eye-eye_1:HairBrown", "male-hair-hair_18:HairBrown", "male-head-head_1:Black", "male-mouth-mouth_2:", "male-nose-nose_1:Black" },
                Equipped(id).OrderBy(s => s));
            Assert.True(Blackboard.Instance.slot.GlobalInventory.HasItem("male-mouth-mouth_2"));
            StartWorld.AssertCurrency(10, 200);
        }

        [Fact]
        public void SavedPlayerIsRenamedAfterRestart()
        {
            StartWorld.StartAtMain();
            // Restarting before the edit makes the renamed player one loaded from the save rather
            // than one created in this run.
            StartWorld.Restart();
            OpenPlayerSelection();
            int id = Blackboard.Instance.UserPlayer.ID;
            StartWorld.Tap<PlayerEditorPlayerSelectionLogic>("GoToNext");
            Host.Run(1);
            Live<EditorNameController>().input.text = "Ana";
            StartWorld.Tap<EditorNameController>("NameChanged");

            StartWorld.Save();
            StartWorld.Restart();
            Assert.Equal("Ana", Blackboard.Instance.slot.PlayerModelDynamicPartsList.Single(p => p.ID == id).Name);
        }

        [Fact]
        public void PowerUpIsBoughtWithMoneyOrExchangedGoldAndSelected()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToFriendly");
            StartWorld.Tap<MatchPlayers>("ShowPowerUpSelector");
            Host.Run(1);
            Assert.Equal(WindowId.PowerUpSelectionPopup, StartWorld.Popup);

            // Reads the quantity of the ice power-up in the slot's inventory; Single fails unless
            // it is listed exactly once.
            System.Func<int> owned = () => Blackboard.Instance.slot.GlobalInventory.ItemsList.Single(i => i.administrationId == "inventory-power up-ice").Quantity();
            int free = owned();
            StartWorld.Tap<PowerUpConfigurator>("Buy");
            StartWorld.Tap<PowerUpConfigurator>("Buy");
            // The check is only that the quantity grew past the starting one, not by how much.
            Assert.True(owned() > free);
            Assert.Equal("Ice", Blackboard.Instance.userPowerUpEntry["privateName"]);
            // The two buys took all 600 money, 300 each, and no gold.
            StartWorld.AssertCurrency(10, 0);

            StartWorld.Tap<PowerUpConfigurator>("Buy");
            Assert.Equal(WindowId.ExchangeMoneyPopup, StartWorld.Popup);
            // The first parameter is the money still missing for a third buy: its 300 price
            // against the 0 held.
            Assert.Equal(300, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.parameters[0]);
            StartWorld.Tap<ExchangeMoneyLogic>("ExchangeGold");
            Assert.Equal(WindowId.PowerUpSelectionPopup, StartWorld.Popup);
            // Two gold became 400 money, 200 each, which is more than the 300 missing; this fits
            // whole gold rounded up, since 300 / 200 = 1.5 gives 2. Money stays at 400, so the
            // exchange does not make the buy itself.
            StartWorld.AssertCurrency(8, 400);
        }

        [Fact]
        public void PartsAreBoughtWithGoldMoneyOrVideos()
        {
            StartWorld.StartAtMain();
            OpenPlayerSelection();
            int id = Blackboard.Instance.UserPlayer.ID;
            StartWorld.Tap<PlayerEditorPlayerSelectionLogic>("GoToNext");
            Host.Run(1);

            OpenSubcategory("Hair");
            Press("Hair_3");
            // Hair_3 cannot be paid for with what is held, so the shop opens instead.
            Assert.Equal(WindowId.ShopPopup, StartWorld.Popup);
            StartWorld.Press("Escape");
            Press("Hair_8");
            Assert.Equal(WindowId.ExchangeMoneyPopup, StartWorld.Popup);
            // Hair_8 is priced in money: 200 is missing from the 600 held, so it costs 800.
            Assert.Equal(200, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.parameters[0]);
            StartWorld.Press("Escape");
            // Neither refused part took any gold or money.
            StartWorld.AssertCurrency(10, 600);

            OpenSubcategory("Head");
            // Head_3 is bought outright for all 10 gold: it goes into the slot's inventory, is
            // equipped and becomes one of the player's parts.
            Press("Head_3");
            Assert.True(Blackboard.Instance.slot.GlobalInventory.HasItem("male-head-head_3"));
            Assert.Contains(Equipped(id), i => i.StartsWith("male-head-head_3"));
            Assert.Contains(Blackboard.Instance.UserPlayer.Parts, p => p.AssetId.Element == "Head_3");
            StartWorld.AssertCurrency(0, 600);

            OpenSubcategory("Eye");
            Press("Eye_2");
            // One press and 3 units of running do not grant Eye_2; a second press and 3 more do,
            // and neither gold nor money is spent, so a video pays for it.
            Host.Run(3);
            Assert.False(Blackboard.Instance.slot.GlobalInventory.HasItem("male-eye-eye_2"));
            Press("Eye_2");
            Host.Run(3);
            Assert.True(Blackboard.Instance.slot.GlobalInventory.HasItem("male-eye-eye_2"));
            Assert.Contains(Equipped(id), i => i.StartsWith("male-eye-eye_2"));
            StartWorld.AssertCurrency(0, 600);
        }

        [Fact]
        public void KitsTwoAndThreeUnlockForGold()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToFriendly");
            StartWorld.Tap<MatchPlayers>("GoToPlayerConfiguration");
            // The live inventory window's PlayerLoader holds the kit choice and whether that kit
            // is locked.
            PlayerLoader kits = Live<InventoryLogic>().player;
            // PlayerClothes(1) picks the second kit, which starts locked.
            kits.PlayerClothes(1);
            Assert.True(kits.isEquipmentLocked);
            StartWorld.Tap<InventoryLogic>("UnlockEquipmentForPlayer");
            StartWorld.Tap<UnlockClothesPopupLogic>("BuyClothes");
            // With 10 gold the unlock cannot be paid, so the shop opens; Escape then closes only
            // the shop, and BuyClothes is tapped again on the unlock popup, which is still open.
            Assert.Equal(WindowId.ShopPopup, StartWorld.Popup);
            StartWorld.Press("Escape");

            // With 60 gold both unlocks go through, the second kit here and the third after
            // PlayerClothes(2), leaving 0 gold and the 600 money untouched.
            Blackboard.Instance.slot.Gold = 60;
            StartWorld.Tap<UnlockClothesPopupLogic>("BuyClothes");
            Assert.False(kits.isEquipmentLocked);
            kits.PlayerClothes(2);
            StartWorld.Tap<InventoryLogic>("UnlockEquipmentForPlayer");
            StartWorld.Tap<UnlockClothesPopupLogic>("BuyClothes");
            Assert.Equal((WindowId.Inventory, WindowId.None, false), (StartWorld.Window, StartWorld.Popup, kits.isEquipmentLocked));
            Assert.True(Blackboard.Instance.slot.SecondEquipmentUnlocked && Blackboard.Instance.slot.ThirdEquipmentUnlocked);
            // The kit in use for the user's team is the last one picked, index 2.
            Assert.Equal(2, Blackboard.Instance.slot.UserEquipation[Blackboard.Instance.UserTeam.ID]);
            StartWorld.AssertCurrency(0, 600);
        }
    }
}
