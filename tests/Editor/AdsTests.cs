/*
 * Ads: the loader's interstitial, shown online on every launchIntersitial-th load and counted; the
 * rewarded videos of the shop and the editor, paid when the video ends, and their retry offer.
 */
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    public class AdsTests
    {
        /// <summary>The game online as the code checks it: the internet manager's status stays Online.</summary>
        private static void GoOnline()
        {
            var status = typeof(InternetManager).GetProperty("internetStatus");
            status.SetValue(InternetManager.Instance, InternetStatus.Online);
            // The handler writes Online back whenever the manager reports any other status, so a
            // status check made while the world runs cannot leave the game offline.
            InternetManager.Instance.InternetStatusUpdated += s =>
            {
                if (s != InternetStatus.Online)
                {
                    status.SetValue(InternetManager.Instance, InternetStatus.Online);
                }
            };
        }

        [Fact]
        public void LoaderInterstitialIsShownOnlineEveryNthLoad()
        {
            StartWorld.StartAtMain();
            // The slot is marked past the tutorial and saved, so the restarted world loads it that
            // way.
            Blackboard.Instance.slot.TutorialCompleted = true;
            StartWorld.Save();
            StartWorld.Restart(false);
            // Going online comes after the restart and before RunUntilMain, so the restarted
            // world's loader already finds the status Online.
            GoOnline();
            StartWorld.RunUntilMain();
            Assert.Equal(AdsManager.States.Idle, AdsManager.Instance.AdsManagerState);
            // The counters are hooked up only once the main menu is reached, so they count just
            // the loads that follow.
            int shown = 0, dismissed = 0;
            AdsManager.Instance.OnShown += () => shown++;
            AdsManager.Instance.OnDismissed += () => dismissed++;

            StartWorld.Tap<Main>("GoToFriendly");
            StartWorld.StartMatch();
            StartWorld.EndMatch(1, 0);
            // The first load after main shows one interstitial, which is then dismissed, and the
            // slot's count becomes 1.
            Assert.Equal((1, 1, 1), (shown, dismissed, Blackboard.Instance.slot.NumberTimesIntersitial));

            StartWorld.CloseChallenges();
            StartWorld.Tap<ScoreMenu>("GoToNext");
            StartWorld.StartMatch();
            StartWorld.EndMatch(1, 0);
            // On the second load the count moves to 2 while shown stays at 1, so the count
            // advances on each load but only the chosen loads show.
            Assert.Equal((1, 2), (shown, Blackboard.Instance.slot.NumberTimesIntersitial));
        }

        [Fact]
        public void RewardedVideosPayWhenTheyEnd()
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<GUIMoneyCounter>("ShowShop");
            StartWorld.Tap<ShopPopup>("WatchVideo");
            // The tap alone pays nothing: gold stays at its starting 10 until the video ends.
            Assert.Equal(10, Blackboard.Instance.slot.Gold);
            // RunUntil advances the world until the condition holds or the limit of 5 runs out;
            // the retry offer appears once the video has ended, and by then one gold has been paid
            // (11).
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.RetryVideoPopup, 5));
            StartWorld.AssertCurrency(11, 600);
            // Accepting the offer plays one more video, worth another gold, 11 to 12.
            StartWorld.Tap<RetryVideoPopup>("AcceptQuestion");
            StartWorld.AssertCurrency(12, 600);
            StartWorld.Press("Escape");
            StartWorld.Press("Escape");

            PlayerEditorTests.OpenPlayerSelection();
            StartWorld.Tap<PlayerEditorPlayerSelectionLogic>("GoToNext");
            StartWorld.Tap<PlayerEditor>("RequestVideo");
            Assert.True(Host.RunUntil(() => StartWorld.Popup == WindowId.RetryVideoPopup, 5));
            // The editor's video pays money rather than gold: the friendly-match award for the
            // user's level is added to the 600, and gold stays 12.
            StartWorld.AssertCurrency(12, 600 + Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel]);
        }

        [Fact]
        public void VideoAskedBeforeInitIsNotWatched()
        {
            Host.Reset();
            int watched = 0, notWatched = 0;
            // No world was started after the reset, so the manager is not initialised; nothing
            // runs between this call and the asserts, so the failure callback has already run once
            // when ShowVideo returns.
            SingletonVideoAdsManager.Instance.ShowVideo(VideoRequestZone.Skills, () => watched++, () => notWatched++);
            Assert.Equal(0, watched);
            Assert.Equal(1, notWatched);
        }
    }
}
