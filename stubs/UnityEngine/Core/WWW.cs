/* Stand-in for UnityEngine.WWW: a download (see Networking.Download) that a coroutine can wait for. */
using System;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly Download download;

        public WWW(string url)
        {
            this.url = url;
            download = new Download(url);
        }

        public string url { get; }

        public bool isDone
        {
            get { return download.isDone; }
        }

        public override bool keepWaiting
        {
            get { return !download.isDone; }
        }

        /// <summary>Null when the download succeeded.</summary>
        public string error
        {
            get { return download.error; }
        }

        public byte[] bytes
        {
            get { return download.data; }
        }

        public int bytesDownloaded
        {
            get { return download.data.Length; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(download.data).TrimStart('\uFEFF'); }
        }

        /// <summary>A new texture of the downloaded image (PNG), as the engine gives one each time it is read.</summary>
        public Texture2D texture
        {
            get
            {
                var image = new Texture2D(2, 2);
                image.LoadImage(download.data);
                return image;
            }
        }

        /// <summary>The download holds nothing beyond managed memory.</summary>
        public void Dispose()
        {
        }
    }
}
