/*
 * Achievements and leaderboards as the game reports them to the game services: a common name is
 * looked up in the stored SocialGamingSave by its type and reported under its store id to the
 * signed-in player's record.
 */
using System;
using System.IO;
using System.Linq;
using ElmeNex.HeadSoccer.Social.Gaming;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    public class GameServicesTests
    {
        [Fact]
        public void AchievementsAndScoresAreReportedUnderTheirStoreIds()
        {
            Host.Reset();
            string path = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
            try
            {
                File.WriteAllText(Path.Combine(path, "local_user.json"), "{\"id\": \"gp-1\", \"name\": \"Ann\"}");
                new DataStore<SocialGamingSave>().Store(new SocialGamingSave
                {
                    version = 1,
                    socialGamingConfig = new[]
                    {
                        new SocialGamingConfig { commonName = "firstGoal", googleID = "ach-goal", value = 100, type = "Achievement" },
                        new SocialGamingConfig { commonName = "divisions", googleID = "board-div", type = "LeaderBoard" },
                        new SocialGamingConfig { commonName = "woncups", googleID = "ach-cups", value = 100, type = "Achievement" }
                    }
                }, SocialGamingDataInitializer.SAVE_NAME);

                ISocialGaming social = new GooglePlayServices();
                bool signedIn = false;
                Assert.True(social.LoginToService(ok => signedIn = ok));
                Assert.True(signedIn && social.IsUserAuthenticated());

                social.UnlockAchievement("firstGoal");
                social.UnlockAchievement("firstVictory");
                social.SubmitToLeaderBoard("divisions", 70000001234L);
                social.SubmitToLeaderBoard("woncups", 3L);
                social.SubmitToLeaderBoard("divisions", "not a number");

                JObject record = JObject.Parse(File.ReadAllText(Path.Combine(path, "PlayGames", "gp-1.json")));
                Assert.Equal(new[] { "ach-goal" }, ((JObject)record["Achievements"]).Properties().Select(p => p.Name));
                Assert.Equal(100.0, (double)record["Achievements"]["ach-goal"]);
                Assert.Equal(new[] { "board-div" }, ((JObject)record["Scores"]).Properties().Select(p => p.Name));
                Assert.Equal(70000001234L, (long)record["Scores"]["board-div"]);
            }
            finally
            {
                // The stored save must not reach a later start (the game services keep the first one they read).
                Directory.Delete(path, true);
            }
        }
    }
}
