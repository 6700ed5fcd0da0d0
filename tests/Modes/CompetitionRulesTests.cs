/*
 * The rules the league, cup and survival jobs rest on: the league's double round robin, points and
 * table order, simulated results that favour the stronger team, and the survival opponent drawn
 * from the weakest players of the other first-division teams.
 */
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// Tests the rules by booting to the main menu through StartWorld and then driving Blackboard's
    /// competition manager and the league, match and database models directly, with no windows in
    /// between. NewLeague sets the game mode and builds a first-tier league for the user's team,
    /// which the league tests read back from the save slot. The survival test draws twenty
    /// opponents in a row and checks each one against a bound taken from the database's player
    /// list.
    /// </summary>
    public class CompetitionRulesTests
    {
        /// <summary>
        /// Sets the game mode before building the league and returns the league from the save slot,
        /// not from CreateLeague, so the tests read the league the slot holds.
        /// </summary>
        private static League NewLeague(int teams)
        {
            Blackboard.Instance.gameMode = Blackboard.GameMode.League;
            Blackboard.Instance.competitionManager.CreateLeague(teams, Tiers.Tier1, Blackboard.Instance.UserTeam);
            return Blackboard.Instance.slot.CurrentLeague;
        }

        [Fact]
        public void LeagueMeetsEveryRivalOnceAtHomeAndOnceAway()
        {
            StartWorld.StartAtMain();
            // Each size is checked on a new league, so the numbers can be traced: with 4 teams
            // there are 2 * 3 = 6 stages, all 4 teams play in every stage, and 4 * 3 = 12 ordered
            // home-away pairs appear.
            foreach (int teams in new[] { 4, 6, 8 })
            {
                League league = NewLeague(teams);
                Assert.Equal(2 * (teams - 1), league.Stages.Count);
                Assert.All(league.Stages, stage => Assert.Equal(teams, stage.ToList.SelectMany(m => new[] { m.Local.ID, m.Visitor.ID }).Distinct().Count()));
                List<string> pairs = league.Stages.SelectMany(s => s.ToList).Select(m => m.Local.ID + "-" + m.Visitor.ID).ToList();
                Assert.Equal(teams * (teams - 1), pairs.Distinct().Count());
                // If any pair were played twice, pairs.Count would be larger than its distinct
                // count. Together with the count of 12 for 4 teams, this means each team hosts
                // each rival exactly once.
                Assert.Equal(pairs.Count, pairs.Distinct().Count());
            }
        }

        [Fact]
        public void WinsAndDrawsScoreAndTheTableOrdersByPointsThenGoals()
        {
            StartWorld.StartAtMain();
            League league = NewLeague(4);
            global::Match mine = league.GetNextMatchForUser();
            mine.ScoreLocal = 1;
            mine.ScoreVisitor = 1;
            // A 1-1 draw is stored on the user's match before the league is simulated. Each side
            // must then hold exactly one point and one draw.
            Assert.True(Blackboard.Instance.competitionManager.SimulateLeague(mine));
            Assert.Equal(1, league.Clasification[mine.Local.ID]);
            Assert.Equal(1, league.Clasification[mine.Visitor.ID]);
            Assert.Equal(1, league.teamDataInTheCurrentLeague[mine.Local.ID]["Draw"]);
            // Checks every team in the table, including those whose matches were simulated: points
            // must equal three per win plus one per draw.
            Assert.All(league.Clasification, p => Assert.Equal(3 * league.teamDataInTheCurrentLeague[p.Key]["Won"] + league.teamDataInTheCurrentLeague[p.Key]["Draw"], p.Value));

            // Points, then goal difference, then goals scored, then fewer conceded.
            string[] ids = league.Clasification.Keys.ToArray();
            // Rows are points, goals for and goals against. ids[3] leads on 7 points. The other
            // three have 6 points each; ids[1] and ids[2] are both +3 and ids[0] is +1. ids[2]
            // then beats ids[1] on 6 goals scored against 5, which gives 3, 2, 1, 0.
            int[][] data = { new[] { 6, 4, 3 }, new[] { 6, 5, 2 }, new[] { 6, 6, 3 }, new[] { 7, 0, 9 } };
            for (int i = 0; i < ids.Length; i++)
            {
                league.Clasification[ids[i]] = data[i][0];
                league.teamDataInTheCurrentLeague[ids[i]]["Favor"] = data[i][1];
                league.teamDataInTheCurrentLeague[ids[i]]["Against"] = data[i][2];
            }
            Assert.Equal(new[] { ids[3], ids[2], ids[1], ids[0] }, league.GetClasificationOrder().Select(t => t.ID));
        }

        [Fact]
        public void ASimulatedLeagueMatchIsWonByTheStrongerTeamAwayToo()
        {
            StartWorld.StartAtMain();
            Blackboard.Instance.gameMode = Blackboard.GameMode.League;
            // A quality of 1 at home against 99 away. The stronger team plays as visitor, so home
            // advantage cannot explain its wins.
            var match = new global::Match { Local = new TeamModel { ID = "Weak", Quality = 1 }, Visitor = new TeamModel { ID = "Strong", Quality = 99 } };
            int visitorWins = Enumerable.Range(0, 20).Count(i =>
            {
                match.Simulate(false);
                return match.ScoreVisitor > match.ScoreLocal;
            });
            // Over 20 simulations the visitor must win more than half, so the test allows for the
            // randomness of single results.
            Assert.True(visitorWins > 10);
        }

        [Fact]
        public void SurvivalOpponentIsAWeakPlayerOfAnotherFirstDivisionTeam()
        {
            StartWorld.StartAtMain();
            TeamModel user = Blackboard.Instance.UserTeam;
            List<PlayerModel> players = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams
                .Where(t => t.Division == 1 && t.ID != user.ID).SelectMany(t => t.Players)
                .OrderBy(p => p.CPUSkills.ExtrapolatedAverage).ToList();
            // The list is sorted from weakest up, so index Count / 6 - 1 is the last player in the
            // weakest sixth. With 60 players that is index 9, the tenth weakest, and its average
            // becomes the upper bound for any drawn opponent.
            float weakest = players[players.Count / 6 - 1].CPUSkills.ExtrapolatedAverage;
            // The opponent is drawn anew on each of 20 rounds, so a single lucky draw cannot pass
            // the test.
            for (int i = 0; i < 20; i++)
            {
                Blackboard.Instance.competitionManager.CreateSurvival(user);
                Blackboard.Instance.competitionManager.GetNewSurvivalMatch();
                Assert.Same(user, Blackboard.Instance.UserTeam);
                Assert.NotSame(user, Blackboard.Instance.OpponentTeam);
                Assert.Contains(Blackboard.Instance.OpponentPlayer, Blackboard.Instance.OpponentTeam.Players);
                Assert.True(Blackboard.Instance.OpponentPlayer.CPUSkills.ExtrapolatedAverage <= weakest);
            }
        }
    }
}
