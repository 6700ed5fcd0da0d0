/*
 * Fetches one friend's profile picture through the FacebookManager as a download handle, so it
 * fits the shared downloader that drives handles and caches their results by friend id. The
 * coroutine waits on a yield object that the manager's callback releases. The result is then kept
 * only if the handle is still in progress, written to the cache folder as PNG when it was freshly
 * fetched, and the state ends as Success or Failure.
 */
using ElmeNex.Core.Debug;
using ElmeNex.Core.Network.Downloader;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using ElmeNex.Core.Utils.CustomYields;
using ElmeNex.Social.Facebook.Integration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Social.Facebook.Network.Downloader.Handlers
{
    public class FacebookFriendAvatarDownloadHandle : BaseDownloadHandle
    {
        public override bool HasResult { get { return Image != null; } }
        /// <summary>
        /// Cached loads report a cache scheme plus the local path, and live fetches report a fixed
        /// pseudo-address, since the picture comes through the SDK rather than a URL.
        /// </summary>
        public override string RequestURL { get { return FromCache ? "cache://" + LocalURL : "facebook://API"; } }

        protected override string Host { get { return "facebook"; } }
        /// <summary>
        /// The friend id is the cache key, so each friend has one cached avatar whatever size was
        /// asked for.
        /// </summary>
        protected override string CacheHash { get { return m_friendId; } }

        public Texture2D Image = null;

        private FacebookManager m_facebookMgr = null;
        private int m_width = 0;
        private int m_height = 0;
        private string m_friendId = string.Empty;

        public FacebookFriendAvatarDownloadHandle(string url,
                                                  bool forceDownload,
                                                  Dictionary<string, object> args,
                                                  IDownloadNotify notifyObj) : base(url, forceDownload, args, notifyObj)
        {
            // args must hold the "facebookMgr" key, or the dictionary indexer throws; a value of
            // another type leaves the manager null.
            m_facebookMgr = args["facebookMgr"] as FacebookManager;

            object width;
            if (args.TryGetValue("width", out width))
            {
                // Convert.ToInt32 accepts boxed numbers or numeric strings; width and height each
                // default to 64 when absent.
                m_width = Convert.ToInt32(width);
            }
            else
            {
                m_width = 64;
            }

            object height;
            if (args.TryGetValue("height", out height))
            {
                m_height = Convert.ToInt32(height);
            }
            else
            {
                m_height = 64;
            }

            // The url argument is the friend id, not a web address.
            m_friendId = url;
        }

        /// <summary>
        /// Destroys the texture, so a caller must copy the Image before disposing the handle.
        /// </summary>
        public override void Dispose()
        {
            GameObject.Destroy(Image);
            Image = null;
            m_facebookMgr = null;
            base.Dispose();
        }
        internal override IEnumerator HandleDownload()
        {
            // The yield below holds the coroutine until the manager's callback calls StopWaiting.
            Wait4Permission avatarWait = new Wait4Permission();
            m_facebookMgr.GetFriendAvatar(m_friendId, m_width, m_height, (bool bOk, Texture2D avatar) =>
            {
                avatarWait.StopWaiting();
                DoHandleDownload(bOk, avatar);
            });
            yield return avatarWait;
        }
        void DoHandleDownload(bool success, Texture2D avatar)
        {
            // Drops a result that arrives after the handle left InProgress, so a late callback
            // cannot overwrite the state.
            if (State != DownloadState.InProgress)
            {
                return;
            }
            Logger.LogInfo(LogLevel.INFO, FromCache ? "LoadCache" : "Download finished - " + m_friendId);

            if (success)
            {
                Image = avatar;
                if (HasResult)
                {
                    // Only fresh downloads are written, and only when a cache directory is set;
                    // the directory is created on first use.
                    if (!FromCache &&
                        !string.IsNullOrEmpty(m_cacheDir))
                    {
                        if (!Directory.Exists(m_cacheDir))
                        {
                            Directory.CreateDirectory(m_cacheDir);
                        }
                        File.WriteAllBytes(LocalURL, Image.EncodeToPNG());
                    }
                    Error = null;
                    State = DownloadState.Success;
                }
                else
                {
                    Error = "Failed to download the resource, no data";
                }
            }
            else
            {
                Error = "Facebook internal error";
            }
            // Every path that did not reach Success, including a success flag with no texture,
            // ends as Failure.
            if (State != DownloadState.Success)
            {
                State = DownloadState.Failure;
            }
        }
    }
}
