/*
 * The download queue: a file:// image is downloaded once, cached, and its requester notified once;
 * a repeated request returns the queued handle, and a later one is served from the cache.
 */
using System.IO;
using ElmeNex.Core.Network.Downloader;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using ElmeNex.Downloaders.Network.Downloader.Handlers;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class DownloaderTests
    {
        /// <summary>
        /// Counts each DownloadReady call, so the test can check how many times the requester was
        /// notified; DownloadKey is a fixed value.
        /// </summary>
        private class Notify : IDownloadNotify
        {
            public int Calls;

            public string DownloadKey
            {
                get { return "friend-1"; }
            }

            public void DownloadReady(BaseDownloadHandle handle)
            {
                Calls++;
            }
        }

        [Fact]
        public void QueuesCachesAndNotifiesOnce()
        {
            string path = AppWorld.Begin();
            string image = Path.Combine(path, "avatar.png");
            // The file starts with the first bytes of the PNG signature, followed by a few more
            // bytes.
            File.WriteAllBytes(image, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            string url = "file://" + image;
            // The handle class is chosen by its full type name given as a string.
            const string handleType = "ElmeNex.Downloaders.Network.Downloader.Handlers.Texture2DDownloadHandle";

            DownloaderBehaviour downloader = new GameObject("Avatars").AddComponent<DownloaderBehaviour>();
            Notify notify = new Notify();
            BaseDownloadHandle handle = downloader.QueueDownload(url, handleType, null, notify);
            // A second request for the same URL while the first is still queued returns the very
            // same handle object.
            Assert.Same(handle, downloader.QueueDownload(url, handleType, null, notify));

            // The extra half second after Success leaves time for any second notification to
            // arrive. Still only one is counted, even though two requests were made.
            Assert.True(Host.RunUntil(() => handle.State == DownloadState.Success, 5));
            Host.Run(0.5f);
            Assert.Equal(1, notify.Calls);
            Assert.False(handle.FromCache);
            Assert.NotNull(((Texture2DDownloadHandle)handle).Image);

            // Once the first download has succeeded, a new request is served from the cache. It
            // reaches Success again and notifies again, which brings the count to two.
            BaseDownloadHandle cached = downloader.QueueDownload(url, handleType, null, notify);
            Assert.True(cached.FromCache);
            Assert.True(Host.RunUntil(() => cached.State == DownloadState.Success, 5));
            Assert.Equal(2, notify.Calls);
        }
    }
}
