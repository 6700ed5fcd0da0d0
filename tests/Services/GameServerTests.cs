/*
 * The start against the game's server (a copy of stubs/GameServer with its addresses made absolute,
 * named by GAME_SERVER_URL): the remote config, language, skill and AI tables, datagame and event files
 * are loaded; a newer production version asks for the update; a broken config keeps the saved one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ElmeNex.Core.Utils;
using Newtonsoft.Json.Linq;
using SimpleXOREncryption;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    /// <summary>
    /// The start under test overwrites the static Constants tables from the server, so the test
    /// snapshots and restores them around its run.
    /// </summary>
    public class GameServerTests
    {
        /// <summary>
        /// A copy of the server folder with this machine's addresses in its configs; GAME_SERVER_URL names
        /// its config.
        /// </summary>
        internal static string Serve([CallerFilePath] string source = null)
        {
            // A new folder per call keeps edits a test makes to config.json away from the stubs
            // and from other tests; MoreAppsJobTests reuses this for its moreapps.json.
            string folder = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // CallerFilePath gives this source file's path at compile time, so going two folders
            // up from tests/Services reaches stubs/GameServer wherever the tests run.
            foreach (string file in Directory.GetFiles(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "../../stubs/GameServer"))))
            {
                string copy = Path.Combine(folder, Path.GetFileName(file));
                File.Copy(file, copy);
                // Only .json files get @SERVER@ replaced by the copy's folder; images and other
                // files are copied unchanged.
                if (copy.EndsWith(".json"))
                {
                    File.WriteAllText(copy, File.ReadAllText(copy).Replace("@SERVER@", folder));
                }
            }
            // AbsoluteUri turns the path into a file URI, which is the form GAME_SERVER_URL is
            // given in.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", new Uri(Path.Combine(folder, "config.json")).AbsoluteUri);
            return folder;
        }

        [Fact]
        public void TheStartLoadsTheServersFilesAndAsksForTheUpdateOfANewerVersion()
        {
            // The outer tables are copied so the finally block can put back the entries that
            // existed before the start.
            Dictionary<string, Dictionary<string, float>> skills = Constants.userSkills.ToDictionary(e => e.Key, e => e.Value);
            Dictionary<string, Dictionary<string, float>> ai = Constants.aiValues.ToDictionary(e => e.Key, e => e.Value);
            try
            {
                StartWorld.Begin();
                // Serve runs after Begin and before Restart, so it is the restart that reads the
                // server named by GAME_SERVER_URL.
                string config = Path.Combine(Serve(), "config.json");
                StartWorld.Restart();
                Blackboard board = Blackboard.Instance;
                Assert.Equal(1, board.config.serverDataSave.versionNumber);
                Assert.Equal("Buy now", Localization.Get("Buy"));
                Assert.Equal(4.5f, Constants.userSkills["SPEED"]["1"]);
                Assert.Equal(2.4f, Constants.aiValues["MINHEIGHTTOJUMP"]["1"]);
                Assert.Equal("Rival One", board.Datagame.GetPlayerWithKey("rival-1").name);
                // The event file is stored encrypted under "1.0.0_en"; running EncryptDecrypt over
                // it yields the JSON that is parsed below.
                string events = EncryptorDecryptor.EncryptDecrypt(FileUtils.Load("1.0.0_en", "json", true));
                Assert.Equal("spring", JsonUtility.FromJson<SagaEventWrapper>(events).events.Single().key);
                Assert.True(File.Exists(StartWorld.DataFile("events_assets/event_spring/spring_image_button.png")));
                Assert.Equal(WindowId.DailyRewardPopup, StartWorld.Popup);

                JObject update = JObject.Parse(File.ReadAllText(config));
                // Version 2 with 1.0.1 as the last production version makes the served config
                // newer than the running app.
                update["versionNumber"] = 2;
                update["LastProductionVersion"] = "1.0.1";
                update["ProductionVersionsList"] = new JArray("1.0.1");
                File.WriteAllText(config, update.ToString());
                // Restart(false) returns without waiting for the menu, so the test runs the host
                // up to 30 seconds until the ForceUpdatePopup appears.
                StartWorld.Restart(false);
                Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.ForceUpdatePopup, 30));
                Assert.Equal(2, Blackboard.Instance.config.serverDataSave.versionNumber);
                // Saving keeps the version 2 config on disk, so the broken config below has a
                // saved one to fall back to.
                StartWorld.Save();

                File.WriteAllText(config, "{ broken");
                StartWorld.Restart();
                Assert.Equal(2, Blackboard.Instance.config.serverDataSave.versionNumber);
            }
            finally
            {
                // Cleared so later starts do not fetch from this temporary folder.
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
                Constants.userSkills.Clear();
                Constants.userSkills.AddRange(skills);
                Constants.aiValues.Clear();
                Constants.aiValues.AddRange(ai);
            }
        }
    }
}
