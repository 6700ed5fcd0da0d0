/*
 * The player's skills in the inventory window: an upgrade paid with money, the pentagon and the
 * average drawn from the skills; too little money opens the exchange popup, which trades gold for
 * the missing money.
 */
using System.Linq;
using Tests.Start;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests.Editor
{
    public class SkillTests
    {
        /// <summary>
        /// Starts a world and opens the inventory window through the friendly match's player
        /// configuration.
        /// </summary>
        private static void OpenInventory()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToFriendly");
            StartWorld.Tap<MatchPlayers>("GoToPlayerConfiguration");
            Host.Run(1);
            Assert.Equal(WindowId.Inventory, StartWorld.Window);
        }

        [Fact]
        public void UpgradeIsPaidWithMoneyAndShown()
        {
            OpenInventory();
            Transform window = WindowManager.Instance.CurrentWindow.WindowLogic.transform;
            SkillSet drawn = Blackboard.Instance.UserPlayer.CPUSkills;
            // The pentagon's first five vertex distances are 0.25 + 0.75 × each CPU skill's
            // percentage, so an empty skill sits at 0.25, a full one at 1, and one at 0.5 at
            // 0.625; only the last PolygonView's first UIPolygon is compared.
            Assert.Equal(drawn.Skills.Select(s => 0.25f + 0.75f * s.GetPercentage()),
                window.Find("Pentagon").GetComponentsInChildren<PolygonView>().Last().GetComponentsInChildren<UIPolygon>()[0].VerticesDistances.Take(5));

            StartWorld.Tap<InventoryLogic>("ExpandKickButton");
            SkillSet skills = Blackboard.Instance.UserPlayer.UserSkills;
            Assert.Equal(2, skills.Kick.CurrentLevel);
            // Both sides go through ToString, so the shown average matches whatever format that
            // call gives.
            Assert.Equal(skills.ExtrapolatedAverage.ToString(), window.Find("Pentagon/Average").GetComponentInChildren<Text>().text);
            // The price label shows 200 for the following level, while this upgrade cost 100
            // money, 600 to 500.
            Assert.Equal("200", window.Find("Kick").GetComponentsInChildren<Text>().First(t => t.name == "price").text);
            StartWorld.AssertCurrency(10, 500);

            StartWorld.Save();
            StartWorld.Restart();
            // The new level survives a save and a restart.
            Assert.Equal(2, Blackboard.Instance.UserPlayer.UserSkills.Kick.CurrentLevel);
        }

        [Fact]
        public void MissingMoneyIsExchangedForGold()
        {
            OpenInventory();
            Blackboard.Instance.slot.Money = 10;
            StartWorld.Tap<InventoryLogic>("ExpandSpeedButton");
            Assert.Equal(WindowId.ExchangeMoneyPopup, StartWorld.Popup);
            // With 10 money held and 90 missing, the Speed upgrade costs 100; nothing is bought
            // while the popup is open.
            Assert.Equal(90, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.parameters[0]);
            Assert.Equal(1, Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel);

            StartWorld.Tap<ExchangeMoneyLogic>("ExchangeGold");
            Assert.Equal(WindowId.None, StartWorld.Popup);
            // One gold became 200 money, 10 to 210, and the popup closed without upgrading.
            StartWorld.AssertCurrency(9, 210);
            StartWorld.Tap<InventoryLogic>("ExpandSpeedButton");
            Assert.Equal(2, Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel);
            // The upgrade then takes its 100, 210 to 110.
            StartWorld.AssertCurrency(9, 110);
        }
    }
}
