/*
 * The game services in a league match: the player signed in at the main menu, the pre-match screen
 * shows the league table button (not the cup's), and the match's first goal, end and win unlock their
 * achievements and post the won matches and goals to the leaderboards (LeaderboardManager started as
 * the division scoreboard starts it).
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tests.Match;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class GameServicesJobTests
    {
        [Fact]
        public void ALeagueMatchUnlocksAchievementsAndPostsScores()
        {
            Environment.SetEnvironmentVariable("LOCAL_USER_ID", "gp-5");
            try
            {
                MatchWorld.Begin(() =>
                {
                    MatchWorld.ToLeague();
                    Assert.True(GameObject.Find("Ranking/Button - League Table").activeSelf);
                    Assert.False(GameObject.Find("Ranking").transform.Find("Button - Cup Table").gameObject.activeSelf);
                    LeaderboardManager.Instance.RefreshLeaderboards();
                });
                MatchWorld.BallIntoGoal("Goal Right");
                MatchWorld.BannerEnds("Goal");
                MatchWorld.LastSeconds(1);
                Assert.True(Host.RunUntil(() => StartWorld.Window == WindowId.ScoreMenu, 20), "at " + StartWorld.Window);

                JObject record = JObject.Parse(File.ReadAllText(StartWorld.DataFile("PlayGames/gp-5.json")));
                Assert.Equal(new[] { "achievement_firstgoal", "achievement_firstleague", "achievement_firstmatch", "achievement_firstvictory" },
                    ((JObject)record["Achievements"]).Properties().Select(p => p.Name).OrderBy(n => n));
                Assert.Equal(1L, (long)record["Scores"]["leaderboard_wonmatches"]);
                Assert.Equal(1L, (long)record["Scores"]["leaderboard_topscorer"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("LOCAL_USER_ID", null);
            }
        }
    }
}
