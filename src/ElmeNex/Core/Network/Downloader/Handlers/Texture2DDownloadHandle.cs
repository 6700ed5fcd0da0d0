/*
 * Downloads an image from an address into a Texture2D for the DownloadManager. A fresh download is
 * written to the cache folder, and a cached copy is read back from there instead of the address.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Network.Downloader;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using UnityEngine;

namespace ElmeNex.Downloaders.Network.Downloader.Handlers
{
    public class Texture2DDownloadHandle : BaseDownloadHandle
    {
        public Texture2D Image;

        public Texture2DDownloadHandle(string url, bool forceDownload, Dictionary<string, object> args, IDownloadNotify notifyObj)
            : base(url, forceDownload, args, notifyObj)
        {
        }

        /// <summary>
        /// Success is judged by the image alone; Error and State are set separately by
        /// HandleDownload.
        /// </summary>
        public override bool HasResult
        {
            get { return Image != null; }
        }

        public override string RequestURL
        {
            get { return FromCache ? "file://" + LocalURL : m_url; }
        }

        protected override string Host
        {
            get { return new System.Uri(m_url).Host; }
        }

        /// <summary>
        /// The cache key is the full address, so one image reached through two different URLs is
        /// cached twice.
        /// </summary>
        protected override string CacheHash
        {
            get { return m_url; }
        }

        internal override IEnumerator HandleDownload()
        {
            WWW www = new WWW(RequestURL);
            yield return www;

            // If State left InProgress while the request ran, the result is dropped: no image, no
            // cache file and no state change.
            if (State != DownloadState.InProgress)
            {
                yield break;
            }

            // An empty body with no error message still counts as a failure.
            if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
            {
                Image = www.texture;
                // Only network downloads are written to the cache; a cache hit is not written
                // again. CreateDirectory does nothing when the folder exists.
                if (!FromCache)
                {
                    Directory.CreateDirectory(m_cacheDir);
                    File.WriteAllBytes(LocalURL, www.bytes);
                }
                Error = null;
                State = DownloadState.Success;
            }
            else
            {
                Error = string.IsNullOrEmpty(www.error) ? "Failed to download the resource, no data" : www.error;
                State = DownloadState.Failure;
            }
        }
    }
}
