/*
 * The team database as the modes query it: teams by id (one instance each), players drawn from the
 * first division, the rivals of a league ordered by their CPU average, team averages and groups,
 * and a player joining another team (the team's skills then average the newcomer's).
 */
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Modes
{
    /// <summary>
    /// Each test builds its teams and players in memory, and where a database is needed, Database
    /// installs them before the code under test runs.
    /// </summary>
    public class TeamModelTests
    {
        private static PlayerModel Player(int id, string team, int level, bool star = false)
        {
            // CPUSkills is built with one uniform level, so a player's average is easy to predict
            // from that level.
            return new PlayerModel { ID = id, Name = "P" + id, TeamId = team, Star = star, CPUSkills = new SkillSet(level) };
        }

        private static TeamModel Team(string id, int division, float quality, params PlayerModel[] players)
        {
            return new TeamModel { ID = id, Name = id, Division = division, Quality = quality, Players = players.ToList() };
        }

        /// <summary>
        /// A fresh world whose database manager holds these teams.
        /// </summary>
        private static HeadSoccerDatabase Database(params TeamModel[] teams)
        {
            // The world is reset first and the manager is marked initialized with this database,
            // so lookups read these teams and no others.
            Host.Reset();
            HeadSoccerDatabase database = ScriptableObject.CreateInstance<HeadSoccerDatabase>();
            database.Teams = teams.ToList();
            HeadSoccerDatabaseManager manager = new GameObject("Databases").AddComponent<HeadSoccerDatabaseManager>();
            manager.Initialized = true;
            manager.HeadSoccerDatabase = database;
            return database;
        }

        [Fact]
        public void LeagueRivalsAreFirstDivisionTeamsByRisingCpuAverage()
        {
            TeamModel bra = Team("BRA", 1, 0.9f, Player(1, "BRA", 8));
            TeamModel arg = Team("ARG", 1, 0.9f, Player(2, "ARG", 7));
            TeamModel esp = Team("ESP", 1, 0.8f, Player(3, "ESP", 3), Player(4, "ESP", 5));
            TeamModel ger = Team("GER", 1, 0.8f, Player(5, "GER", 2));
            TeamModel fra = Team("FRA", 1, 0.7f, Player(6, "FRA", 9));
            TeamModel low = Team("LOW", 2, 0.1f, Player(7, "LOW", 1));
            HeadSoccerDatabase database = Database(bra, arg, esp, ger, fra, low);

            // Only division-1 teams are candidates, and bra comes first; rivals follow by rising
            // CPU average: GER 20, ESP (3 + 5) / 2 = 4, so 40, ARG 70. FRA at 90 falls outside the
            // four, and LOW is in division 2.
            List<TeamModel> teams = new CompetitionManager().GetTeams(4, bra);

            Assert.Equal(new[] { bra, ger, esp, arg }, teams);
            Assert.Equal(40, esp.CPUTeamAverage);
            Assert.Same(esp, database.GetTeamByID("ESP"));
            Assert.Null(database.GetTeamByID("XXX"));
        }

        [Fact]
        public void RandomPlayersComeFromTheFirstDivisionAndStarsWhenAsked()
        {
            HeadSoccerDatabase database = Database(
                Team("BRA", 1, 0.9f, Player(1, "BRA", 8, star: true), Player(2, "BRA", 4)),
                Team("LOW", 2, 0.1f, Player(3, "LOW", 1, star: true), Player(4, "LOW", 1)));

            for (int i = 0; i < 10; i++)
            {
                // Division 1 holds only one star and one non-star, so every random draw must
                // return the same players.
                Assert.Equal(1, database.GetRandomPlayer(true).ID);
                Assert.Equal(2, database.GetRandomPlayer(false).ID);
                Assert.Equal(1, database.GetTeamByID("BRA").SelectRandomStarPlayer().ID);
            }

            // A player's average is its level times 10, so only player 1 at level 8 (80) reaches
            // 50; player 2 gives 40 and players 3 and 4 give 10.
            Assert.Equal(new[] { 1 }, database.GetPlayersWithAverageEqualOrHigher(50).Select(p => p.ID));
        }

        [Theory]
        [InlineData(1.0f, TeamGroup.GroupA)]
        [InlineData(0.85f, TeamGroup.GroupB)]
        [InlineData(0.5f, TeamGroup.GroupE)]
        [InlineData(0.2f, TeamGroup.GroupH)]
        public void TheGroupOfATeamFollowsItsQuality(float quality, TeamGroup group)
        {
            // Lower quality places a team in a later group: 1.0 gives A, 0.85 gives B, 0.5 gives E
            // and 0.2 gives H.
            Assert.Equal(group, Team("BRA", 1, quality).GetTeamGroup());
        }

        [Fact]
        public void APlayerJoiningATeamLeavesHisOwn()
        {
            PlayerModel user = Player(-1, "BRIBERIX", 1);
            TeamModel editorTeam = Team("BRIBERIX", 1, 0.5f, user);
            TeamModel arg = Team("ARG", 1, 0.9f, Player(2, "ARG", 7));

            editorTeam.RemovePlayer(user.ID);
            arg.AddPlayer(user, true);

            Assert.False(editorTeam.Contains(-1));
            Assert.True(arg.Contains(-1));
            Assert.Equal("ARG", user.TeamId);
            // After the join, the team's opponent skills are the average of its two players'
            // levels: (7 + 1) / 2 = 4 for every skill.
            Assert.All(arg.OpponentTeamSkillSet.Skills, skill => Assert.Equal(4, skill.CurrentLevel));
        }
    }
}
