/*
 * Sorts file requests, keyed by each requester's DownloadKey, into two queues: files already on
 * disk go to a cache queue and all others go to a download queue. QueueDownload builds a handle of
 * the requested type and asks it whether its file exists under the cache path. LateUpdate then
 * starts pending handles as coroutines on the owner, with at most m_maxConcurrentRequests running
 * in each queue. A finished coroutine records its key in a removal list, and a later pass drops
 * the entry once it has ended in Success or Failure.
 */
using ElmeNex.Core.Debug;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using ElmeNex.Core.Network.Downloader.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Core.Network.Downloader
{
    public class DownloadManager
    {
        private MonoBehaviour m_owner;
        /// <summary>
        /// One WaitForSeconds is created here and reused by every DoDownload coroutine as its
        /// closing pause.
        /// </summary>
        private WaitForSeconds m_waitDelay;

        private int m_maxConcurrentRequests;
        private bool m_useHostInCache;
        private string m_cachePath;

        /// <summary>
        /// Each value pairs the requester with its handle, keyed by DownloadKey. A key holds one
        /// handle at a time, so a newer request for that key overwrites the older entry.
        /// </summary>
        private readonly SortedDictionary<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>> m_cacheList;
        private readonly SortedDictionary<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>> m_downloadList;

        /// <summary>
        /// Keys whose coroutine has ended wait here until the next ProcessCache removes them from
        /// m_cacheList. m_download2Removed does the same for m_downloadList.
        /// </summary>
        private List<string> m_cache2Removed;
        private List<string> m_download2Removed;

        public DownloadManager(MonoBehaviour owner, DownloadCacheType cacheType, float waitDelay = 0.10f, int maxConcurrentRequests = 2, bool useHostInCache = true)
        {
            m_owner = owner;

            m_waitDelay = new WaitForSeconds(waitDelay);
            m_maxConcurrentRequests = maxConcurrentRequests;

            m_useHostInCache = useHostInCache;
            // The folder is named after the SHA-1 of the owner's GameObject name, so owners with
            // different names keep separate caches.
            if (cacheType == DownloadCacheType.PERSISTENT)
            {
                m_cachePath = Path.Combine(Application.persistentDataPath, Path.Combine("downloadCache", Helper.ComputeHash(m_owner.gameObject.name)));
            }
            else if (cacheType == DownloadCacheType.VOLATILE)
            {
                m_cachePath = Path.Combine(Application.temporaryCachePath, Path.Combine("temporalCache", Helper.ComputeHash(m_owner.gameObject.name)));
            }

            Logger.LogInfo(LogLevel.INFO, "Storage Cache - {0}", m_cachePath);

            m_cacheList = new SortedDictionary<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>>();
            m_downloadList = new SortedDictionary<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>>();

            m_cache2Removed = new List<string>();
            m_download2Removed = new List<string>();
        }

        public void LateUpdate()
        {
            if (m_cacheList.Count > 0)
            {
                ProcessCache();
            }

            if (m_downloadList.Count > 0)
            {
                ProcessDownloads();
            }
        }

        public BaseDownloadHandle QueueDownload(string url, string type, System.Collections.Generic.Dictionary<string, object> args, IDownloadNotify notifyObj, string UseHash = null, bool forceDownload = false)
        {            
            return QueueDownload(url, System.Type.GetType(type), args, notifyObj, UseHash, forceDownload);
        }

        public BaseDownloadHandle QueueDownload(string url, Type type, Dictionary<string, object> args, IDownloadNotify notifyObj, string UseHash = null, bool forceDownload = false)
        {
            // A repeat request for the same key and URL returns the handle that is already queued.
            // A different URL cancels the old handle, and its requester is told only if the handle
            // had not started.
            if (m_cacheList.ContainsKey(notifyObj.DownloadKey))
            {
                BaseDownloadHandle currentHandle = m_cacheList[notifyObj.DownloadKey].Value;
                if (currentHandle.RequestURL == url)
                {
                    return currentHandle;
                }
                 
                currentHandle.Cancel(currentHandle.State == DownloadState.Pending);
            }

            if (m_downloadList.ContainsKey(notifyObj.DownloadKey))
            {
                BaseDownloadHandle currentHandle = m_downloadList[notifyObj.DownloadKey].Value;
                if (currentHandle.RequestURL == url)
                {
                    return currentHandle;
                }
                
                currentHandle.Cancel(currentHandle.State == DownloadState.Pending);
            }

            // The type must derive from BaseDownloadHandle and have a constructor taking (string,
            // bool, Dictionary, IDownloadNotify).
            BaseDownloadHandle handle = (Activator.CreateInstance(type, url, forceDownload, args, notifyObj) as BaseDownloadHandle);
            // This call also sets the handle's local file path. With forceDownload it reports
            // false, so the request always goes to the download queue.
            if (handle.CheckIsInCache(m_cachePath, UseHash, m_useHostInCache))
            {
                Logger.LogInfo(LogLevel.VERBOSE, "[DownloadManager] - QueueDownload: Found in cache {0}", url);
                m_cacheList[notifyObj.DownloadKey] = new KeyValuePair<IDownloadNotify, BaseDownloadHandle>(notifyObj, handle);
            }
            else
            {
                Logger.LogInfo(LogLevel.VERBOSE, "[DownloadManager] - QueueDownload: Not found in cache or forced {0}", url);
                m_downloadList[notifyObj.DownloadKey] = new KeyValuePair<IDownloadNotify, BaseDownloadHandle>(notifyObj, handle);
            }

            return handle;
        }

        /// <summary>
        /// Coroutines that have already started are not stopped, so they still finish and notify
        /// their requesters.
        /// </summary>
        public void ClearPendingDownload() {
            m_downloadList.Clear();
        }

        public Stats GetStats()
        {
            // Cache and Pending read queued/awaiting removal/rest, so 5 queued with 2 finished
            // gives "5/2/3". InProgress counts only the download queue against the limit.
            Stats stats = new Stats
            {
                InProgress = string.Format("{0}/{1}",
                                            m_downloadList.Where((KeyValuePair<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>> entry) => { return entry.Value.Value.State == DownloadState.InProgress; }).Count(),
                                            m_maxConcurrentRequests),

                Cache = string.Format("{0}/{1}/{2}", m_cacheList.Count, m_cache2Removed.Count, (m_cacheList.Count - m_cache2Removed.Count)),
                Pending = string.Format("{0}/{1}/{2}", m_downloadList.Count, m_download2Removed.Count, (m_downloadList.Count - m_download2Removed.Count))
            };
            return stats;
        }

        public void ClearLocalCache()
        {
            if (Directory.Exists(m_cachePath))
            {
                Directory.Delete(m_cachePath, true);
            }
        }

        #region Private


        private void ProcessCache()
        {
            // StartCoroutine runs DoDownload up to its first yield immediately, so Start has
            // already marked the handle InProgress before the lazy count runs on the next
            // iteration. With a limit of 2 and 5 pending handles, two start and the third
            // iteration breaks.
            foreach (KeyValuePair<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>> keyValuePair in from handle in m_cacheList
                                                                                                              where handle.Value.Value.State == DownloadState.Pending
                                                                                                              select handle)
            {
                if (keyValuePair.Value.Value.FromCache && m_cacheList.Where((entry) => { return entry.Value.Value.State == DownloadState.InProgress; }).Count() >= m_maxConcurrentRequests)
                {
                    break;
                }

                m_owner.StartCoroutine(DoDownload(keyValuePair.Value.Value));
            }

            // Removal waits for this pass so that no dictionary changes while the loop above
            // enumerates it. The state check spares a key that QueueDownload has since given a
            // new, unfinished handle.
            foreach(string key in m_cache2Removed)
            {
                KeyValuePair<IDownloadNotify, BaseDownloadHandle> value;
                if (m_cacheList.TryGetValue(key, out value))
                {
                    DownloadState state = value.Value.State;
                    if (state == DownloadState.Success || state == DownloadState.Failure)
                    {
                        m_cacheList.Remove(key);
                    }
                }                
            }

            m_cache2Removed.Clear();
        }


        private void ProcessDownloads()
        {
            foreach (KeyValuePair<string, KeyValuePair<IDownloadNotify, BaseDownloadHandle>> keyValuePair in from handle in m_downloadList
                                                                                                              where handle.Value.Value.State == DownloadState.Pending
                                                                                                              select handle)
            {
                // Here FromCache is false, so the limit applies to this queue on its own. Across
                // both queues, up to twice the limit can run at once.
                if (!keyValuePair.Value.Value.FromCache && m_downloadList.Where((entry) => { return entry.Value.Value.State == DownloadState.InProgress; }).Count() >= m_maxConcurrentRequests)
                {
                    break;
                }

                m_owner.StartCoroutine(DoDownload(keyValuePair.Value.Value));
            }

            foreach (string key in m_download2Removed)
            {
                KeyValuePair<IDownloadNotify, BaseDownloadHandle> value;
                if (m_downloadList.TryGetValue(key, out value))
                {
                    DownloadState state = value.Value.State;
                    if (state == DownloadState.Success || state == DownloadState.Failure)
                    {
                        m_downloadList.Remove(key);
                    }
                }   
            }

            m_download2Removed.Clear();
        }


        private IEnumerator DoDownload(BaseDownloadHandle handle)
        {
            // Start returns false for a handle that is no longer pending, such as one cancelled
            // while queued. Such a handle is neither run nor notified here, but its key is still
            // queued for removal.
            if (handle.Start())
            {
                yield return m_owner.StartCoroutine(handle.HandleDownload());
                handle.Notify();
            }

            if (handle.FromCache)
            {
                m_cache2Removed.Add(handle.Key);                
            }
            else {
                m_download2Removed.Add(handle.Key);
            }
            
            // The key is already queued for removal before this pause, so the pause only delays
            // the end of the coroutine.
            yield return m_waitDelay;
        }

        public class Stats
        {
            public string InProgress;
            public string Cache;
            public string Pending;
        }

        #endregion
    }
}
