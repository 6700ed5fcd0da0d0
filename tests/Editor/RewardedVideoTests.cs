/*
 * Rewarded videos: the reward callback comes only once a video has played to its end, and asking
 * before the ads are started reports the video as not watched.
 */
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    public class RewardedVideoTests
    {
        [Fact]
        public void RewardIsPaidWhenTheVideoEnds()
        {
            Host.Reset();
            SingletonVideoAdsManager ads = SingletonVideoAdsManager.Instance;
            ads.Init();
            Assert.True(Host.RunUntil(() => ads.IsVideoAvailable, 2));

            int watched = 0, notWatched = 0;
            ads.ShowVideo(VideoRequestZone.Shop, () => watched++, () => notWatched++);
            Host.Frame();
            Assert.Equal(0, watched);

            Assert.True(Host.RunUntil(() => watched == 1, 3));
            Host.Run(0.5f);
            Assert.Equal(1, watched);
            Assert.Equal(0, notWatched);
        }

        [Fact]
        public void VideoAskedBeforeInitIsNotWatched()
        {
            Host.Reset();
            int watched = 0, notWatched = 0;
            SingletonVideoAdsManager.Instance.ShowVideo(VideoRequestZone.Skills, () => watched++, () => notWatched++);
            Assert.Equal(0, watched);
            Assert.Equal(1, notWatched);
        }
    }
}
