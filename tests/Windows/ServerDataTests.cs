/*
 * The remote configuration as Blackboard.LoadServerFile reads it (a JSON text over the offline
 * defaults).
 */
using Xunit;

namespace Tests.Windows
{
    public class ServerDataTests
    {
        [Fact]
        public void DownloadedConfigReplacesWhatItNamesAndKeepsTheOfflineDefaults()
        {
            // The JSON names only some fields, and every field it leaves out must keep the value a
            // new ServerDataSave has. The &1 and &2 in the URL stay as plain text.
            string json = "{\"versionNumber\": 7, \"launchIntersitial\": 4, \"QualityMultiplier\": 0.25, \"LevelXP\": [0, 10, 30],"
                + " \"versions\": [\"1.0.0\", \"1.1.0\"], \"ProductionVersionsList\": [\"2.0.1\"], \"urls\": {\"datagame\": \"file:///d_&1_&2.json\"},"
                + " \"popupConfig\": [{\"enabled\": true, \"platform\": \"Android\", \"modal\": false, \"content\": {\"locale\": \"en\", \"header\": \"Hi\"}}]}";

            // The text is read over a new default object, so named fields replace values and
            // unnamed fields remain.
            ServerDataSave data = new DataStore<ServerDataSave>().RetrieveDirecltyFormTextFile(json);

            Assert.Equal(7, data.versionNumber);
            Assert.Equal(4, data.launchIntersitial);
            Assert.Equal(0.25f, data.QualityMultiplier);
            Assert.Equal(new[] { 0, 10, 30 }, data.LevelXP);
            Assert.Equal("1.1.0", data.versions[1]);
            Assert.Equal("2.0.1", data.ProductionVersionsList[0]);
            Assert.Equal("file:///d_&1_&2.json", data.urls.datagame);
            Assert.Equal("Hi", data.popupConfig[0].content.header);
            // These fields are missing from the JSON, so they must come through with their offline
            // values.
            Assert.False(data.TutorialEnabled);
            Assert.NotEmpty(data.SkillXP);
            Assert.Equal(string.Empty, data.HideThirdKits);

            // A ServerDataSave built without JSON shows the offline defaults: nonzero
            // launchIntersitial and improveYourSkillsMessage, and empty version lists.
            ServerDataSave offline = new ServerDataSave();
            Assert.NotEqual(0, offline.launchIntersitial);
            Assert.NotEqual(0, offline.improveYourSkillsMessage);
            Assert.Empty(offline.versions);
            Assert.Empty(offline.ProductionVersionsList);
        }
    }
}
