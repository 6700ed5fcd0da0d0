/*
 * Base for a single file request. Subclasses supply the URL, host, cache hash and the
 * HandleDownload coroutine, while this class keeps the shared state. Start moves a handle from
 * Pending to InProgress, Cancel sets Cancelled, and CheckIsInCache works out the local file path
 * and whether a cached copy may be used. Notify calls the requester's DownloadReady at most once.
 */
using ElmeNex.Core.Debug;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Core.Network.Downloader.Handlers
{
    public abstract class BaseDownloadHandle : IDisposable
    {
        // variables
        protected string m_url;
        protected bool m_forceDownload;
        protected IDownloadNotify m_delegate;
        protected string m_cacheDir = string.Empty;

        // properties
        public abstract string RequestURL { get; }
        public abstract bool HasResult { get; }
        protected abstract string Host { get; }
        protected abstract string CacheHash { get; }

        // constructor
        protected BaseDownloadHandle(string url, bool forceDownload, Dictionary<string, object> args, IDownloadNotify notifyObj)
        {            
            m_url = url;

            State = DownloadState.Pending;
            m_forceDownload = forceDownload;
            m_delegate = notifyObj;

            // Without a requester, the key is "ADK" followed by a random int.
            if (notifyObj != null)
            {
                Key = notifyObj.DownloadKey;
            }
            else
            {
                Key = "ADK" + UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString();
            }

        }

        public string Error { get; protected set; }
        public bool FromCache { get; protected set; }
        public DownloadState State { get; protected set; }
        internal string Key { get; private set; }

        protected string LocalURL { get; private set; }

        // public methods
        public virtual void Dispose()
        {
            m_delegate = null;
            m_cacheDir = string.Empty;
            LocalURL = string.Empty;
        }

        /// <summary>
        /// Only a Pending handle moves to InProgress and returns true, so each handle starts at
        /// most once.
        /// </summary>
        public bool Start()
        {
            if (State == DownloadState.Pending)
            {
                State = DownloadState.InProgress;
                // The conditional binds more loosely than +, so a cache load logs only "LoadCache"
                // and only a download appends the URL.
                Logger.LogInfo(LogLevel.INFO, FromCache ? "LoadCache" : "Download started - " + RequestURL);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets Cancelled whatever the current state is, even after the handle has finished.
        /// </summary>
        public void Cancel(bool notify)
        {
            State = DownloadState.Cancelled;
            if (notify)
            {
                Notify();
            }
        }

        public bool CheckIsInCache(string cachePath, string UseHash, bool useHostInCache)
        {

            if (string.IsNullOrEmpty(UseHash))
            {
                UseHash = Helper.ComputeHash(CacheHash);
            }

            // Files are grouped by the first two hash characters, optionally under a folder named
            // for the host's hash: a hash starting "3F" ends up at cachePath/hostHash/3F/hash. A
            // supplied UseHash needs at least two characters.
            if (useHostInCache)
            {
                m_cacheDir = Path.Combine(cachePath, Path.Combine(Helper.ComputeHash(Host),UseHash.Substring(0,2)));
            }
            else
            {
                m_cacheDir = Path.Combine(cachePath, UseHash.Substring(0, 2));
            }

            LocalURL = Path.Combine(m_cacheDir, UseHash);
            // The path is set even when forceDownload skips the cached copy.
            FromCache = !m_forceDownload && File.Exists(LocalURL);

            return FromCache;
        }

        public void Notify()
        {
            // Clearing the delegate after the call makes Notify one-shot, so a later Notify,
            // Cancel or Dispose reaches no one.
            if (m_delegate != null)
            {
                Logger.LogInfo(LogLevel.VERBOSE, "Callback " + m_delegate + ".DownloadReady()");
                m_delegate.DownloadReady(this);
                m_delegate = null;

            }
        }

        internal abstract IEnumerator HandleDownload();
    }
}
