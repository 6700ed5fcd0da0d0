/*
 * The loading scenes: offline, as on these machines, the ads loader goes on to the menu scene and
 * its Main window; with the tutorial on in the config, the tutorial match comes first.
 */
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class LoaderTests
    {
        [Fact]
        public void OfflineStartGoesFromTheAdsLoaderToMain()
        {
            StartWorld.Begin();
            StartWorld.Restart(false);
            Assert.True(Host.RunUntil(() => StartWorld.Window == WindowId.AdsLoader, 1));
            Assert.Equal("Ads Loader Scene", StartWorld.Scene);

            StartWorld.RunUntilMain();
            Assert.Equal("Menu Scene", StartWorld.Scene);
            Assert.Equal(InternetStatus.Offline, InternetManager.Instance.internetStatus);
            Assert.Equal(Blackboard.GameMode.None, Blackboard.Instance.gameMode);
        }

        [Fact]
        public void TutorialEnabledPlaysTheTutorialMatchFirst()
        {
            StartWorld.Begin();
            StartWorld.Restart(false);
            Assert.True(Host.RunUntil(() => Blackboard.IsInstanceValid && Blackboard.Instance.config != null, 5));
            Blackboard.Instance.config.serverDataSave.TutorialEnabled = true;

            Assert.True(Host.RunUntil(() => StartWorld.Scene == "Main Scene", 10));
            Assert.Equal(WindowId.MatchGUI, StartWorld.Window);
            Assert.Equal(Blackboard.GameMode.Tutorial, Blackboard.Instance.gameMode);
        }
    }
}
