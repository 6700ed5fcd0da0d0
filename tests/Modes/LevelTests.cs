/*
 * Levels and skills: upgrading a skill charges its price and raises it, the experience it brings
 * gives the level, and the level-up popup unlocks the next league and cup and pays gold; the upgrade
 * is saved and frees the buttons' input; the level bar at the top level.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Tests.Start;

namespace Tests.Modes
{
    /// <summary>
    /// Checks the level and skill rules through the skills window of a player who has joined a
    /// team, reached from the division lobby. The first test raises speed twice and follows the
    /// price, the experience and the level-up popup. The second test checks that one upgrade
    /// survives a restart and that the menus still respond afterwards. The last test sets the
    /// experience directly to read the level thresholds and the full bar at the top level.
    /// </summary>
    public class LevelTests
    {
        [Fact]
        public void SkillUpgradesChargeRaiseTheLevelAndTheLevelUpPopupUnlocksAndPays()
        {
            DivisionTests.StartWithJoinedPlayer();
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            slot.Money = 1000;
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            StartWorld.Tap<DivisionModeTutorialPopupLogic>("Exit");
            StartWorld.Tap<DivisionLobby>("GoToSkills");
            Assert.Equal(WindowId.PlayerConfiguration, StartWorld.Window);
            int gold = slot.Gold;

            StartWorld.Tap<PlayerConfiguration>("ExpandSpeedButton");
            // The first upgrade costs 100 but brings no level-up, so no popup opens and the second
            // league stays locked.
            Assert.Equal(WindowId.None, StartWorld.Popup);
            Assert.True(slot.Leagues[1].locked);
            StartWorld.Tap<PlayerConfiguration>("ExpandSpeedButton");
            // The two upgrades cost 100 and then 200 and raise speed from 1 to 3. Together they
            // bring 100 experience, which is level 2.
            Assert.Equal(1000 - 100 - 200, slot.Money);
            Assert.Equal(3, Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel);
            Assert.Equal(100, slot.Experience);
            Assert.Equal(2, slot.UserLevel);
            Assert.Equal(WindowId.LevelUpPopup, StartWorld.Popup);
            // The popup shows the old level as "1". Reaching level 2 unlocks the second league and
            // cup and pays 5 gold.
            Assert.Equal("1", ((LevelUpPopupViewConfigurator)WindowManager.Instance.CurrentPopup.WindowViewConfigurator).oldLevel.text);
            Assert.False(slot.Leagues[1].locked);
            Assert.False(slot.Tournaments[1].locked);
            Assert.Equal(gold + 5, slot.Gold);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }

        [Fact]
        public void ASkillBoughtOnTheSkillsWindowIsSavedAndTheButtonsAnswerAfterIt()
        {
            DivisionTests.StartWithJoinedPlayer();
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            StartWorld.Tap<DivisionModeTutorialPopupLogic>("Exit");
            StartWorld.Tap<DivisionLobby>("GoToSkills");
            StartWorld.Tap<PlayerConfiguration>("ExpandSpeedButton");
            // The two Escapes go back from the skills window through the lobby to Main. The
            // Settings tap then shows that the buttons respond after a purchase.
            StartWorld.Press("Escape");
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            StartWorld.Tap<InputWindowNavigation>("Action", "Button - Settings");
            Assert.Equal(WindowId.Settings, StartWorld.Window);

            StartWorld.Restart();
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            // After the restart speed is at 2, the level a single upgrade gives, so the purchase
            // was saved.
            Assert.Equal(2, Blackboard.Instance.UserPlayer.UserSkills.Speed.CurrentLevel);
        }

        [Fact]
        public void ExperienceThresholdsGiveTheLevelUpToTheTopWhereTheBarIsFull()
        {
            StartWorld.StartAtMain();
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            // 99 experience is level 1 and 100 is level 2. 249 is still level 2, and 5000 reaches
            // the top level, 9.
            Assert.Equal(new[] { 1, 2, 2, 9 }, new[] { 99, 100, 249, 5000 }.Select(xp => { slot.LegacyExp = xp; return slot.UserLevel; }));

            StartWorld.Tap<Main>("GoToFriendly");
            GUIPlayerInfo info = Object.FindObjectOfType<GUIPlayerInfo>();
            // UpdateLevelEvent pushes the level set above to the player info panel, and Host.Run
            // lets the panel redraw.
            Blackboard.Instance.UpdateLevelEvent();
            Host.Run(1);
            Assert.Equal("9", info.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "numericLevelLabel").text);
            // At the top level the bar is full and the percentage label reads "MAX" in place of a
            // number.
            Assert.Equal(1f, info.GetComponentsInChildren<UnityEngine.UI.Image>(true).First(i => i.name == "progressBarImage").fillAmount);
            Assert.Equal("MAX", info.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "percentageLabel").text);
        }
    }
}
