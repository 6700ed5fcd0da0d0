/*
 * Divisions: the lobby of a player who has joined a team, a won match moving up the ladder and paying
 * coins, promotion with its one-time Gatcha prize, relegation, the scoreboard; and the rules of the
 * division points and of the ends of the ladder.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Tests.Start;

namespace Tests.Modes
{
    /// <summary>
    /// Plays division matches through the real windows from the division lobby, and also calls
    /// DivisionManager directly to check point, reward and ladder-end rules. StartWithJoinedPlayer
    /// gives every test a male player who belongs to ARG, saved and reloaded, which opens the
    /// division lobby. Play runs one full match from the lobby to the closed challenges. Its caller
    /// then taps through the score menu or the division end window to get back to the lobby.
    /// Division always reads the manager's current division, so changing CurrentDivision changes
    /// what it refers to.
    /// </summary>
    public class DivisionTests
    {
        private static DivisionModel Division
        {
            get { return DivisionManager.Instance.CurrentDivision; }
        }

        /// <summary>
        /// A new game whose edited male player has joined ARG (as the team challenge leaves it),
        /// restarted so that the game loads it.
        /// </summary>
        internal static void StartWithJoinedPlayer()
        {
            StartWorld.StartAtMain();
            // Only the first male player in the slot's dynamic parts list is moved to ARG. Saving
            // and restarting makes the game build its state from this edited save.
            Blackboard.Instance.slot.PlayerModelDynamicPartsList.First(p => p.Gender == GenderType.Male).TeamID = "ARG";
            StartWorld.Save();
            StartWorld.Restart();
        }

        /// <summary>From the lobby, a division match ended user - cpu by the program's own end.</summary>
        private static void Play(uint user, uint cpu)
        {
            StartWorld.Tap<DivisionLobby>("GoToNext");
            StartWorld.StartMatch();
            // Ends the match with the given score through the program's own end path, so rewards
            // and ladder moves come from the game's own code.
            StartWorld.EndMatch(user, cpu);
            StartWorld.CloseChallenges();
        }

        private static void ToLobby()
        {
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);
        }

        [Fact]
        public void WinsClimbTheLadderPayAndPromoteWithTheGatchaPrizeOnce()
        {
            StartWithJoinedPlayer();
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            ToLobby();
            // On the first visit the lobby opens the division tutorial popup, which must be closed
            // before the lobby can be used.
            Assert.Equal(WindowId.DivisionModeTutorialPopup, StartWorld.Popup);
            StartWorld.Tap<DivisionModeTutorialPopupLogic>("Exit");
            Assert.Equal("ARG", Blackboard.Instance.UserTeam.ID);
            Assert.Equal(1, Blackboard.Instance.OpponentTeam.Division);

            StartWorld.Tap<DivisionScore>("ShowScoreboard");
            Assert.Equal(WindowId.DivisionScoreboardPopup, StartWorld.Popup);
            // The scoreboard popup's configurator must name the "divisions" leaderboard. Escape
            // then closes the popup before the first match.
            Assert.Equal("divisions", ((DivisionScoreboardPopupViewConfigurator)WindowManager.Instance.CurrentPopup.WindowViewConfigurator).leaderboard);
            StartWorld.Press("Escape");

            int money = slot.Money;
            Play(2, 0);
            Assert.Equal(WindowId.ScoreMenu, StartWorld.Window);
            // A 2-0 win moves the user to position 3 and scores 170 division points. The coins the
            // test expects are 100 plus 10 on top of the starting money.
            Assert.Equal(3, Division.CurrentPosition);
            Assert.Equal(170, slot.ScoreDivision);
            Assert.Equal(money + 100 + 10, slot.Money);
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);

            money = slot.Money;
            // The second win reaches the top of the division, so the promotion window appears in
            // place of the score menu, followed by the Gatcha window.
            Play(1, 0);
            Assert.Equal(WindowId.DivisionEnd_AscendDivision, StartWorld.Window);
            StartWorld.Tap<DivisionEnd>("GoToNext");
            Assert.Equal(WindowId.Gatcha, StartWorld.Window);
            StartWorld.Tap<GatchaItem>("GetItem");
            Host.Run(1);
            Assert.True(DivisionManager.Instance.GatchaReceived);
            // The Gatcha prize adds 5 coins once Host.Run has let the item finish. The score menu
            // then adds the 110 for the match itself.
            Assert.Equal(money + 5, slot.Money);
            StartWorld.Tap<Gatcha>("GoToNext");
            Assert.Equal(WindowId.ScoreMenu, StartWorld.Window);
            Assert.Equal(money + 5 + 110, slot.Money);
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);
            // After promotion the user is at position 2 of the division with ID 1, and the slot
            // records 1 as the highest division reached.
            Assert.Equal((1, 2), (Division.ID, Division.CurrentPosition));
            Assert.Equal(1, slot.HighestDivisionReachedID);
        }

        [Fact]
        public void DefeatsAtTheBottomRelegateWithinTheCategory()
        {
            StartWithJoinedPlayer();
            // Starts at the starting position of the division at index 1, so two defeats are
            // enough to fall off its lower end.
            DivisionManager.Instance.CurrentDivision = DivisionManager.Instance.Divisions[1];
            Division.CurrentPosition = Division.StartingPosition;
            ToLobby();
            int money = Blackboard.Instance.slot.Money;
            Play(0, 1);
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Play(0, 2);
            // The second defeat, 0-2, relegates the user. The descent window comes before the
            // score menu.
            Assert.Equal(WindowId.DivisionEnd_Descend, StartWorld.Window);
            StartWorld.Tap<DivisionEnd>("GoToNext");
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);
            Assert.Equal((0, 2), (Division.ID, Division.CurrentPosition));
            // The user ends at position 2 of the division with ID 0, and two defeats leave the
            // money unchanged.
            Assert.Equal(money, Blackboard.Instance.slot.Money);
        }

        [Fact]
        public void LadderEndsCrossCategoriesOnlyWhenAllowedAndStopAtTheTop()
        {
            StartWithJoinedPlayer();
            DivisionManager manager = DivisionManager.Instance;
            manager.CurrentDivision = manager.Divisions[3];
            manager.CurrentDivision.CurrentPosition = 0;
            // From position 0 of the division at index 3, a step of -1 leads into the Bronze
            // category, which counts as a descent while the server data allows crossing
            // categories.
            Assert.Equal(DivisionModel.DivisionCategory.Bronze, manager.GetNextDivision(manager.CurrentDivision, -1).Category);
            Assert.True(manager.UserDidDescend);
            // With CanDescendCategories off, the same position is no longer a descent. This shows
            // the check reads the config each time rather than a stored value.
            Blackboard.Instance.config.serverDataSave.CanDescendCategories = false;
            Assert.False(manager.UserDidDescend);

            manager.CurrentDivision = manager.Divisions.Last();
            // Moving from Length - 2 to Length - 1 in the last division reaches the top without an
            // ascent, because there is no further division to go to.
            manager.CurrentDivision.PreviousPosition = manager.CurrentDivision.Length - 2;
            manager.CurrentDivision.CurrentPosition = manager.CurrentDivision.Length - 1;
            Assert.False(manager.UserDidAscend);
            Assert.True(manager.UserReachedTop);
            // Shows the window chosen for the top, the final division end window.
            manager.NavigateToProperDivisionWindow();
            Assert.Equal(WindowId.DivisionEnd_AscendLastDivision, StartWorld.Window);
        }

        [Fact]
        public void PointsRewardStreaksAndLossesAndTheGatchaComesOnlyOnTheFirstAscent()
        {
            StartWithJoinedPlayer();
            DivisionManager manager = DivisionManager.Instance;
            HeadSoccerSlot slot = Blackboard.Instance.slot;
            MatchStatistics win = new MatchStatistics("ARG", 2, "BRA", 0, true, false, false, false);
            // The same 2-0 win is applied twice and gives 340, or 170 each. A third win in a row
            // gives 255 instead of 170, and a 0-1 defeat takes 35 away.
            manager.DivisionMatchEnded(win);
            manager.DivisionMatchEnded(win);
            Assert.Equal(340, slot.ScoreDivision);
            manager.DivisionMatchEnded(win);
            Assert.Equal(340 + 255, slot.ScoreDivision);
            manager.DivisionMatchEnded(new MatchStatistics("ARG", 0, "BRA", 1, true, true, false, false));
            Assert.Equal(340 + 255 - 35, slot.ScoreDivision);
            // The defeated rival's ID is recorded last among the recent opponents, and the next
            // opponent drawn must come from another team.
            Assert.Equal("BRA", Division.LastOpponentsIds.Last());

            Division.GetNextTeamAndPlayerOpponent();
            Assert.NotEqual("BRA", Blackboard.Instance.OpponentTeam.ID);
            manager.CurrentDivision = manager.Divisions[3];
            // The match reward depends on the current division: 275 for the division at index 3.
            Assert.Equal(275, manager.GetMatchReward());

            manager.CurrentDivision = manager.Divisions[0];
            Division.CurrentPosition = Division.Length - 1;
            // At the top of the division at index 0, with 1 already recorded as the highest
            // division reached, the move is an ascent but not a first one, so the Gatcha prize is
            // not given again.
            slot.HighestDivisionReachedID = 1;
            Assert.True(manager.UserDidAscend);
            Assert.False(manager.FirstTimeAscension);
        }
    }
}
