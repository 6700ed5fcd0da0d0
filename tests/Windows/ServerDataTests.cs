/*
 * The remote configuration as Blackboard.LoadServerFile reads it (a JSON text over the offline
 * defaults), and the user level the slot works out from its experience table.
 */
using System.Reflection;
using ElmeNex.Core.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Windows
{
    public class ServerDataTests
    {
        [Fact]
        public void DownloadedConfigReplacesWhatItNamesAndKeepsTheOfflineDefaults()
        {
            string json = "{\"versionNumber\": 7, \"launchIntersitial\": 4, \"QualityMultiplier\": 0.25, \"LevelXP\": [0, 10, 30],"
                + " \"versions\": [\"1.0.0\", \"1.1.0\"], \"ProductionVersionsList\": [\"2.0.1\"], \"urls\": {\"datagame\": \"file:///d_&1_&2.json\"},"
                + " \"popupConfig\": [{\"enabled\": true, \"platform\": \"Android\", \"modal\": false, \"content\": {\"locale\": \"en\", \"header\": \"Hi\"}}]}";

            ServerDataSave data = new DataStore<ServerDataSave>().RetrieveDirecltyFormTextFile(json);

            Assert.Equal(7, data.versionNumber);
            Assert.Equal(4, data.launchIntersitial);
            Assert.Equal(0.25f, data.QualityMultiplier);
            Assert.Equal(new[] { 0, 10, 30 }, data.LevelXP);
            Assert.Equal("1.1.0", data.versions[1]);
            Assert.Equal("2.0.1", data.ProductionVersionsList[0]);
            Assert.Equal("file:///d_&1_&2.json", data.urls.datagame);
            Assert.Equal("Hi", data.popupConfig[0].content.header);
            Assert.False(data.TutorialEnabled);
            Assert.NotEmpty(data.SkillXP);
            Assert.Equal(string.Empty, data.HideThirdKits);

            ServerDataSave offline = new ServerDataSave();
            Assert.NotEqual(0, offline.launchIntersitial);
            Assert.NotEqual(0, offline.improveYourSkillsMessage);
            Assert.Empty(offline.versions);
            Assert.Empty(offline.ProductionVersionsList);
        }

        [Fact]
        public void UserLevelCountsTheExperienceThresholdsReached()
        {
            Host.Reset();
            HeadSoccerConfig config = new HeadSoccerConfig();
            typeof(Blackboard).GetProperty("config").SetValue(Singleton<Blackboard>.Instance, config);
            HeadSoccerSlot slot = new HeadSoccerSlot();

            Assert.Equal(1, slot.UserLevel);
            slot.LegacyExp = config.serverDataSave.LevelXP[2];
            Assert.Equal(3, slot.UserLevel);
            slot.LegacyExp = config.serverDataSave.LevelXP[2] - 1;
            Assert.Equal(2, slot.UserLevel);
            slot.LegacyExp = int.MaxValue;
            Assert.Equal(config.serverDataSave.LevelXP.Count, slot.UserLevel);
            Host.Reset();
        }
    }
}
