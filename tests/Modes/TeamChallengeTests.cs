/*
 * The team challenge: the edited player joins the chosen team and goes on to the divisions; the
 * challenges popup counts a team's completed challenges; the lost-challenge retry charges gold.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Tests.Match;
using Tests.Start;

namespace Tests.Modes
{
    /// <summary>
    /// Two tests begin at the main menu through StartWorld; the third starts from
    /// DivisionTests.StartWithJoinedPlayer. All three check results on the blackboard's slot.
    /// </summary>
    public class TeamChallengeTests
    {
        private static void ClosePopups()
        {
            // The cap of five presses stops the loop if Escape never closes a popup; the assertion
            // that follows then fails the test instead of hanging it.
            for (int i = 0; i < 5 && StartWorld.Popup != WindowId.None; i++)
            {
                StartWorld.Press("Escape");
            }
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }

        /// <summary>From the player selection of the editor to the team challenge window.</summary>
        private static void EditorToTeamChallenge()
        {
            // Open popups are dismissed first so the taps reach the window below them.
            ClosePopups();
            StartWorld.Tap<PlayerEditorPlayerSelectionLogic>("GoToNext");
            StartWorld.Tap<InputWindowNavigation>("Action", "Button - Join Team");
            Assert.Equal(WindowId.TeamChallenge, StartWorld.Window);
            ClosePopups();
        }

        [Fact]
        public void ChoosingATeamJoinsItAndLeadsToTheDivisions()
        {
            StartWorld.StartAtMain();
            // On this first visit an info popup opens over the editor's player selection, and
            // Escape reveals that window.
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            Assert.Equal(WindowId.InfoPopup, StartWorld.Popup);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.PlayerEditorPlayerSelection, StartWorld.Window);
            EditorToTeamChallenge();

            // After selection, the chosen team is the blackboard's opponent, and the join is
            // recorded in three places: the player's TeamId, the team's player list and the saved
            // dynamic parts.
            StartWorld.Tap<ChallengeTeamSelector>("Select");
            Assert.Equal(WindowId.PrizeTeamChallenge, StartWorld.Window);
            Blackboard b = Blackboard.Instance;
            string team = b.OpponentTeam.ID;
            Assert.Equal(team, b.UserPlayer.TeamId);
            Assert.Contains(b.UserPlayer.ID, b.OpponentTeam.Players.Select(p => p.ID));
            Assert.Equal(team, b.slot.PlayerModelDynamicPartsList.Single(p => p.ID == b.UserPlayer.ID).TeamID);
            StartWorld.Tap<PrizeTeamChallenge>("GoToNext");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);

            // After a save and a restart, the same main-menu button goes straight to the
            // DivisionLobby with the joined team as the user team.
            StartWorld.Save();
            StartWorld.Restart();
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            Assert.Equal(WindowId.DivisionLobby, StartWorld.Window);
            Assert.Equal(team, Blackboard.Instance.UserTeam.ID);
        }

        [Fact]
        public void ChallengesPopupCountsTheCompletedOnes()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToFriendly");
            Blackboard b = Blackboard.Instance;
            // The challenges are kept per opponent team, so the team's ID is captured before the
            // match to read them afterwards.
            string team = b.OpponentTeam.ID;
            StartWorld.StartMatch();
            // 3-0 with goals not kicked in: clean sheet, no power-up, goal difference and no sprint.
            StartWorld.EndMatch(3, 0);

            // The popup may take a few seconds to appear; one more second is then run before its
            // counter is read.
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.ChallengePopup, 3));
            Host.Run(1);
            Assert.Equal("4/6", UnityEngine.Object.FindObjectOfType<ChallengePopup>().GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "rewardCounterText").text);
            // Four of the six challenges are marked as shown, which matches the 4/6 counter.
            Assert.Equal(new[] { true, true, false, true, false, true }, b.slot.Challenges[team].ToList.Select(c => c.Showed));
        }

        [Fact]
        public void LostChallengeRetryChargesGoldOrOffersGems()
        {
            DivisionTests.StartWithJoinedPlayer();
            StartWorld.Tap<Main>("GoToPlayerEditor");
            EditorToTeamChallenge();
            // The team challenge's match (the window's way on to MatchPlayers has no button in this build).
            WindowManager.Instance.NavigateTo(WindowId.MatchPlayers);
            StartWorld.StartMatch();
            Blackboard b = Blackboard.Instance;
            // A single gold is set so that the retry cannot be paid on the first attempt.
            b.slot.Gold = 1;

            // The match lost as the program ends it.
            Assert.True(Host.RunUntil(() => MatchWorld.Manager.matchState == GameManager.MatchEnum.Playing, 5));
            // A goal into the left goal followed by the final second makes the user lose the
            // match, which opens the lost-challenge popup and counts one challenge match.
            MatchWorld.BallIntoGoal("Goal Left");
            MatchWorld.BannerEnds("Goal");
            MatchWorld.LastSeconds(1);
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.TeamChallengeLostPopup, 10));
            Assert.Equal(1, b.slot.ChallengeMatchesPlayed);
            // With too little gold, the purchase opens a yes/no popup and takes nothing;
            // cancelling it returns to the lost popup.
            StartWorld.Tap<TeamChallengeLostPopupLogic>("PurchasePressed");
            Assert.Equal(WindowId.YesOrNoPopup, StartWorld.Popup);
            Assert.Equal(1, b.slot.Gold);
            StartWorld.Tap<YesOrNoPopupLogic>("CancelQuestion");
            Assert.Equal(WindowId.TeamChallengeLostPopup, StartWorld.Popup);

            // With 10 gold the retry is paid straight away, leaving 8, so it costs 2, and the
            // popup closes.
            b.slot.Gold = 10;
            StartWorld.Tap<TeamChallengeLostPopupLogic>("PurchasePressed");
            Assert.Equal(8, b.slot.Gold);
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }
    }
}
