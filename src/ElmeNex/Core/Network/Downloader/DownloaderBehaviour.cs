/*
 * A Unity component that owns one DownloadManager and forwards the public calls to it. The public
 * fields are read only once, in Awake, to build the manager, so changing them later has no effect
 * on it. LateUpdate drives the queue every frame.
 */
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace ElmeNex.Core.Network.Downloader
{
    public class DownloaderBehaviour : PersistentSingleton<DownloaderBehaviour>
    {
        private DownloadManager m_downloader;
        public DownloadCacheType CacheType = DownloadCacheType.VOLATILE;
        public int MaxConcurrentRequests = 2;
        public bool UseHostInCache = true;
        public float WaitDelay = 0.1f;

        private void Awake()
        {
            m_downloader = new DownloadManager(this, CacheType, WaitDelay, MaxConcurrentRequests, UseHostInCache);
        }

        /// <summary>
        /// Advances the queue once per frame, after all Update calls. Each call starts pending work
        /// and prunes finished entries.
        /// </summary>
        private void LateUpdate()
        {
            m_downloader.LateUpdate();
        }

        public BaseDownloadHandle QueueDownload(string url, string type, Dictionary<string, object> args, IDownloadNotify notifyObj, string UseHash = null, bool forceDownload = false) 
        {
            return m_downloader.QueueDownload(url, type, args, notifyObj, UseHash, forceDownload);
        }

        public DownloadManager.Stats GetStats()
        {
            return m_downloader.GetStats();
        }

        public void ClearPendingDownload() {
            m_downloader.ClearPendingDownload();
        }

        public void ClearLocalCache() 
        {
            m_downloader.ClearLocalCache();
        }
    }
}
