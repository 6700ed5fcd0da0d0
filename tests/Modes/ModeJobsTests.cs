/*
 * The main menu's match modes from the start, by taps on their handlers: a friendly, a league, a cup
 * and survival, from the mode button to the pre-match screen, and from the match's own end to the
 * score screen, its coins, the next screen and the saved progress;
 * the unlock popup of a locked league and the yes/no popups of the modes.
 */
using System.Linq;
using UnityEngine;
using Tests.Start;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// Each test begins at the main menu through StartWorld.StartAtMain and moves between windows
    /// by tapping named handlers. It reads its results from the shared save slot, and several tests
    /// call StartWorld.Restart to check that a result was saved rather than only held in memory.
    /// </summary>
    public class ModeJobsTests
    {
        /// <summary>
        /// The getter reads Blackboard.Instance on every access instead of keeping a reference, so
        /// a check made after StartWorld.Restart sees whatever slot the blackboard holds at that
        /// moment.
        /// </summary>
        private static HeadSoccerSlot Slot
        {
            get { return Blackboard.Instance.slot; }
        }

        /// <summary>
        /// The match from the pre-match screen, ended user - cpu by the program's own end; runs until
        /// the score screen has given its coins.
        /// </summary>
        internal static void Play(uint user, uint cpu)
        {
            StartWorld.StartMatch();
            // The pre-match step only requests the Game scene, so the request is checked before
            // EndMatch finishes the match with the given score.
            Assert.Equal(Blackboard.Scene.Game, Blackboard.Instance.sceneToLoad);
            StartWorld.EndMatch(user, cpu);
            Assert.Equal(WindowId.ScoreMenu, StartWorld.Window);
            // Callers measure money right after Play returns, so the score screen's payout has to
            // be complete before this returns and the caller taps on.
            StartWorld.CloseChallenges();
        }

        /// <summary>The button of the competition at index in the League or Tournament window.</summary>
        private static CompetitionButton Competition(int index)
        {
            // The League window is looked up first, so if both windows were present the league's
            // buttons would be used.
            Component window = (Component)Object.FindObjectOfType<LeagueWindow>() ?? Object.FindObjectOfType<TournamentWindow>();
            GameObject content = window is LeagueWindow league ? league.content : ((TournamentWindow)window).content;
            // The index is a child position under the content object, so it depends on the buttons
            // being laid out in competition order; an index past the last child fails inside
            // GetChild.
            return content.transform.GetChild(index).GetComponent<CompetitionButton>();
        }

        /// <summary>
        /// The button's onClick is invoked directly rather than through input, and one frame is
        /// then advanced so the navigation it starts has happened before the caller checks the
        /// window.
        /// </summary>
        private static void Start(int index)
        {
            Competition(index).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Host.Frame();
        }

        /// <summary>
        /// The path is slash-separated below root; if no object matches, Find returns null and the
        /// GetComponent call that follows throws.
        /// </summary>
        private static string Text(Component root, string path)
        {
            return root.transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
        }

        [Fact]
        public void FriendlyFromSelectionToScoreCoins()
        {
            StartWorld.StartAtMain();
            // Unlike the other modes, a friendly goes straight to MatchPlayers without passing
            // through the TeamAndPlayerSelection window.
            StartWorld.Tap<Main>("GoToFriendly");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            // Both teams are captured before the taps, so NotSame can show that each Next button
            // replaced its team.
            TeamModel user = Blackboard.Instance.UserTeam, opponent = Blackboard.Instance.OpponentTeam;
            StartWorld.Tap<InputSelectTeam>("Action", "UserTeamNext");
            StartWorld.Tap<InputSelectTeam>("Action", "OpponentTeamNext");
            Assert.NotSame(user, Blackboard.Instance.UserTeam);
            Assert.NotSame(opponent, Blackboard.Instance.OpponentTeam);
            PlayerModel player = Blackboard.Instance.UserPlayer;
            StartWorld.Tap<InputSelectPlayer>("Action", "UserPlayerNext");
            Assert.NotSame(player, Blackboard.Instance.UserPlayer);
            // The player chosen after the team change must belong to the new user team, so the
            // player list follows the selected team.
            Assert.Contains(Blackboard.Instance.UserPlayer, Blackboard.Instance.UserTeam.Players);

            // The award is measured as a difference from the balance before the match, so it does
            // not matter what the slot already held.
            int money = Slot.Money;
            Play(2, 0);
            Assert.Equal(Constants.awardsFriendlyList[0] + 10, Slot.Money - money);
            // From the score screen of a friendly, GoToNext returns to MatchPlayers so another
            // friendly can be played.
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            // After the restart the total must still include the award, which shows the coins were
            // written to the save.
            StartWorld.Restart();
            Assert.Equal(money + Constants.awardsFriendlyList[0] + 10, Slot.Money);
        }

        [Fact]
        public void LeagueSeasonEndsWithTheChampionsPrize()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToLeague");
            // The league window is reached only after the team-and-player selection window.
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            Assert.Equal(WindowId.League, StartWorld.Window);
            Start(0);
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            League league = Slot.CurrentLeague;
            Assert.True(league.Active);
            // The team count is derived from the number of match days using integer division, e.g.
            // 6 matches give 6 / 2 + 1 = 4 teams, and 7 matches give 4 as well.
            Assert.Equal(Slot.Leagues[0].matches / 2 + 1, league.Clasification.Count);
            Assert.Equal(Slot.Leagues[0].matches, league.Stages.Count);

            // before is overwritten every day, so after the loop it holds the balance just before
            // the last table's GoToNext, which is the base the prize is added to.
            int before = 0;
            for (int day = 0; day < league.Stages.Count; day++)
            {
                global::Match next = league.GetNextMatchForUser();
                // The user's next fixture has the blackboard's opponent as its visitor, so the
                // pre-match screen was set up from the league schedule.
                Assert.Same(next.Visitor, Blackboard.Instance.OpponentTeam);
                int money = Slot.Money;
                Play(3, 1);
                Assert.Equal(Constants.awardsLeagueList[0] + 30, Slot.Money - money);
                StartWorld.Tap<ScoreMenu>("GoToNext");
                Assert.Equal(WindowId.LeagueTable, StartWorld.Window);
                // CurrentStage counts completed days, so after the day at index 0 it is 1.
                Assert.Equal(day + 1, league.CurrentStage);
                // Every match of the day just finished, including the ones between CPU teams, must
                // have scores of at least zero.
                Assert.All(league.Stages[day].ToList, m => Assert.True(m.ScoreLocal >= 0 && m.ScoreVisitor >= 0));
                // Points are keyed by team ID and a win is worth 3, so after the day at index 2
                // the user has 9.
                Assert.Equal(3 * (day + 1), league.Clasification[league.PlayerTeam.ID]);
                // GetClasificationOrder must list teams by descending points, which is checked by
                // comparing its points sequence with the sorted values.
                Assert.Equal(league.Clasification.Values.OrderByDescending(p => p), league.GetClasificationOrder().Select(t => league.Clasification[t.ID]));
                LeagueTableContentFiller[] rows = Object.FindObjectsOfType<LeagueTableContentFiller>();
                // The table shows one row per team, and its first row found must name the leader.
                Assert.Equal(league.Clasification.Count, rows.Length);
                Assert.Equal(league.GetClasificationOrder()[0].Name, rows[0].teamName.text);
                before = Slot.Money;
                StartWorld.Tap<LeagueTable>("GoToNext");
            }

            Assert.Equal(WindowId.Prize, StartWorld.Window);
            // One second is run so the Prize window can pay out before the balance is checked
            // against before plus the league's prize.
            Host.Run(1);
            Assert.Equal(before + Slot.Leagues[0].prize, Slot.Money);
            Assert.True(Slot.Leagues[0].won);
            Assert.False(league.Active);
            StartWorld.Tap<Prize>("GoToNext");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            // The won flag must survive a restart, so it is part of the saved progress.
            StartWorld.Restart();
            Assert.True(Slot.Leagues[0].won);
        }

        [Fact]
        public void LockedLeagueIsBoughtWithItsOwnPriceInGold()
        {
            StartWorld.StartAtMain();
            // The price is set by the test so the popup's text and the gold arithmetic below do
            // not depend on configured data.
            Slot.Leagues[2].unlockprice = 25;
            StartWorld.Tap<Main>("GoToLeague");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            Start(2);
            Assert.Equal(WindowId.UnlockCompetitionPopup, StartWorld.Popup);
            WindowViewConfiguration popup = WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration;
            Assert.Equal(WindowContext.UnlockCompetitionLeague, popup.Context);
            // The popup receives the price as a string in parameters[1] and a text containing the
            // localized Rookie entry in parameters[0].
            Assert.Equal("25", popup.parameters[1]);
            Assert.Contains(Localization.Get("Rookie"), (string)popup.parameters[0]);

            int gold = Slot.Gold;
            // Precondition: the current gold must be below the price, so the first Buy tap cannot
            // pay.
            Assert.True(gold < 25);
            // Without enough gold, Buy opens the shop popup and leaves both the lock and the gold
            // unchanged.
            StartWorld.Tap<UnlockCompetitionLogic>("BuyButton");
            Assert.Equal(WindowId.ShopPopup, StartWorld.Popup);
            Assert.True(Slot.Leagues[2].locked);
            Assert.Equal(gold, Slot.Gold);
            // Escape closes only the shop, so the unlock popup underneath is shown again.
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.UnlockCompetitionPopup, StartWorld.Popup);

            // Adding 30 covers the price of 25 from any starting balance that is not negative,
            // e.g. 10 gold becomes 40, and then 15 after the purchase.
            SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add, ElmeNex.Core.SaveGame.Currency.Gold, 30);
            StartWorld.Tap<UnlockCompetitionLogic>("BuyButton");
            // One second is run so the purchase can complete and the popup can close before the
            // lock and balance are checked.
            Host.Run(1);
            Assert.Equal(WindowId.None, StartWorld.Popup);
            Assert.False(Slot.Leagues[2].locked);
            Assert.Equal(gold + 30 - 25, Slot.Gold);
            // With the league unlocked, the same button now starts it, selects index 2 and builds
            // its table from that league's match count.
            Start(2);
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            Assert.Equal(2, Slot.SelectedLeague);
            Assert.Equal(Slot.Leagues[2].matches / 2 + 1, Slot.CurrentLeague.Clasification.Count);
        }

        /// <summary>
        /// The columns are the cup's index, its distinct team count, its group count and the number
        /// of wins needed to take it. With no groups (the first row) the cup starts at the
        /// quarter-final and three wins end it.
        /// </summary>
        [Theory]
        [InlineData(0, 8, 0, 3)]
        [InlineData(3, 16, 4, 6)]
        [InlineData(6, 32, 8, 7)]
        public void CupOfItsSizeIsWonThroughGroupsAndKnockouts(int index, int teams, int groups, int matches)
        {
            StartWorld.StartAtMain();
            // The cup is unlocked directly in the slot, so the unlock popup never appears for the
            // larger cups.
            Slot.Tournaments[index].locked = false;
            StartWorld.Tap<Main>("GoToTournament");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            Assert.Equal(WindowId.Tournament, StartWorld.Window);
            Start(index);
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            Tournament cup = Slot.CurrentTournament;
            // Distinct makes the count fail if any team had been drawn twice.
            Assert.Equal(teams, cup.Teams.Distinct().Count());
            Assert.Equal(groups, cup.Groups.Count);
            Assert.Equal(groups > 0 ? Phase.GroupStage : Phase.QuarterFinal, cup.CurrentPhase);

            int played = 0, before = 0;
            // The loop runs until the flow leaves MatchPlayers; after the final the next window is
            // Prize, so played counts exactly the matches of the run.
            while (StartWorld.Window == WindowId.MatchPlayers)
            {
                Phase phase = cup.CurrentPhase;
                int money = Slot.Money;
                Play(2, 0);
                played++;
                Assert.Equal(Constants.awardsTournamentList[index] + 10, Slot.Money - money);
                // The phase may stay the same within the group stage but must never go back.
                Assert.True(cup.CurrentPhase >= phase);
                StartWorld.Tap<ScoreMenu>("GoToNext");
                // Updated after every GoToNext, so once the loop ends it holds the balance just
                // before the Prize window pays.
                before = Slot.Money;
                // After a group match the flow may show the TournamentPreviousLeague window, which
                // must hold four table rows; otherwise it shows the bracket.
                if (StartWorld.Window == WindowId.TournamentPreviousLeague)
                {
                    Assert.Equal(4, Object.FindObjectsOfType<LeagueTableContentFiller>().Length);
                    StartWorld.Tap<TournamentPreviousLeague>("GoToNext");
                }
                else
                {
                    TournamentTable bracket = Object.FindObjectOfType<TournamentTable>();
                    // While the quarter-finals are being played, their matches are the current
                    // round; after that they are read from index 2 of Historic.
                    MatchList quarters = cup.CurrentPhase == Phase.QuarterFinal ? cup.CurrentMatchesInRound : cup.Historic[2];
                    // The bracket's first quarter-final slot must show the name of the local team
                    // of the first quarter-final.
                    Assert.Equal(quarters[0].Local.Name, Text(bracket, "quarter1/Cup Team 1 Score/Text - Team Name"));
                    StartWorld.Tap<TournamentTable>("GoToNext");
                }
            }

            Assert.Equal(matches, played);
            Assert.Equal(Phase.Ended, cup.CurrentPhase);
            Assert.Same(cup.PlayerTeam, cup.GetWinner());
            Assert.Equal(WindowId.Prize, StartWorld.Window);
            Host.Run(1);
            Assert.Equal(before + Slot.Tournaments[index].prize, Slot.Money);
            Assert.True(Slot.Tournaments[index].won);
            Assert.False(cup.Active);
        }

        [Fact]
        public void CupLostInTheQuarterFinalEndsWithoutPrize()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToTournament");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            // Cup 0 has no groups (see the first row of the cup theory), so the first match is a
            // quarter-final and losing it ends the cup at once.
            Start(0);
            Tournament cup = Slot.CurrentTournament;
            Play(0, 1);
            Assert.Equal(Phase.Ended, cup.CurrentPhase);
            Assert.NotSame(cup.PlayerTeam, cup.GetWinner());
            StartWorld.Tap<ScoreMenu>("GoToNext");
            TournamentTable bracket = Object.FindObjectOfType<TournamentTable>();
            // Single throws unless exactly one of the two final slots shows the winner's name.
            Assert.Equal(cup.GetWinner().Name, new[] { 1, 2 }.Select(i => Text(bracket, "final/Cup Team " + i + " Score/Text - Team Name"))
                .Single(name => name == cup.GetWinner().Name));
            // The balance is taken before the Prize window opens, so equality afterwards shows a
            // lost cup pays no prize.
            int money = Slot.Money;
            StartWorld.Tap<TournamentTable>("GoToNext");
            Assert.Equal(WindowId.Prize, StartWorld.Window);
            Host.Run(1);
            Assert.Equal(money, Slot.Money);
            // The Prize window's title shows the localized LOSE text instead of a winning title.
            Assert.Equal(Localization.Get("LOSE"), Object.FindObjectOfType<Prize>().title.text);
            Assert.False(Slot.Tournaments[0].won);
            Assert.False(cup.Active);
        }

        [Fact]
        public void SurvivalWinsAdvanceTheRoundUntilALoss()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>("GoToSurvival");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            // Two wins in a row; each must raise the round and the record together.
            for (int round = 1; round <= 2; round++)
            {
                // Each round draws an opponent team other than the user's, with an opponent player
                // from that team.
                Assert.NotEqual(Blackboard.Instance.UserTeam.ID, Blackboard.Instance.OpponentTeam.ID);
                Assert.Contains(Blackboard.Instance.OpponentPlayer, Blackboard.Instance.OpponentTeam.Players);
                int money = Slot.Money;
                Play(1, 0);
                Assert.Equal(round, Slot.CurrentSurvival.Round);
                Assert.Equal(round, Slot.SurvivalRecord);
                // The reward grows by 25 per round: round 1 gives 50 + 0 + 10 = 60, and round 2
                // gives 50 + 25 + 10 = 85.
                Assert.Equal(50 + 25 * (round - 1) + 10, Slot.Money - money);
                StartWorld.Tap<ScoreMenu>("GoToNext");
                Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            }

            // Going back during a run asks for confirmation with the ExitingSurvival context, and
            // cancelling keeps the player on MatchPlayers.
            StartWorld.Tap<MatchPlayers>("GoBack");
            Assert.Equal(WindowContext.ExitingSurvival, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
            StartWorld.Tap<YesOrNoPopupLogic>("CancelQuestion");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);

            int before = Slot.Money;
            // A loss resets the round to 0 but keeps the record of 2 and pays nothing, and the
            // score screen then leads to Main.
            Play(0, 1);
            Assert.Equal(0, Slot.CurrentSurvival.Round);
            Assert.Equal(2, Slot.SurvivalRecord);
            Assert.Equal(before, Slot.Money);
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            // The record must survive a restart, so it is saved along with the rest of the
            // progress.
            StartWorld.Restart();
            Assert.Equal(2, Slot.SurvivalRecord);
        }

        [Theory]
        [InlineData("GoToLeague", WindowContext.ContinueLeague)]
        [InlineData("GoToTournament", WindowContext.ContinueTournament)]
        public void SavedCompetitionIsContinuedOrGivenUp(string mode, WindowContext context)
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>(mode);
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            // One won match and then a restart leave a competition saved part-way through.
            Start(0);
            Play(1, 0);
            StartWorld.Restart();

            StartWorld.Tap<Main>(mode);
            // With a saved competition, the mode button asks first, using the context that matches
            // the mode.
            Assert.Equal(context, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
            StartWorld.Tap<YesOrNoPopupLogic>("AcceptQuestion");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            // Accepting resumes at the user's next fixture, with the user as local team and the
            // opponent as visitor.
            global::Match next = mode == "GoToLeague" ? Slot.CurrentLeague.GetNextMatchForUser() : Slot.CurrentTournament.GetNextMatchForUser();
            Assert.Same(next.Visitor, Blackboard.Instance.OpponentTeam);
            Assert.Same(next.Local, Blackboard.Instance.UserTeam);
            // For a league, one completed day gives stage 1; for cup 0, which has no groups, one
            // win moves it from the quarter-final to the semi-final.
            Assert.Equal(mode == "GoToLeague" ? 1 : (int)Phase.SemiFinal, mode == "GoToLeague" ? Slot.CurrentLeague.CurrentStage : (int)Slot.CurrentTournament.CurrentPhase);

            // Escape from the resumed MatchPlayers returns to Main without ending the competition,
            // so the question is asked again below.
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            StartWorld.Tap<Main>(mode);
            // Cancelling gives the competition up: the flow goes to a new team selection and the
            // saved competition is marked inactive.
            StartWorld.Tap<YesOrNoPopupLogic>("CancelQuestion");
            Assert.Equal(WindowId.TeamAndPlayerSelection, StartWorld.Window);
            Assert.False(mode == "GoToLeague" ? Slot.CurrentLeague.Active : Slot.CurrentTournament.Active);
        }
    }
}
