/*
 * Download listener identified by a key string and called with the handle once the download is
 * ready.
 */
using ElmeNex.Core.Network.Downloader.Handlers;

namespace ElmeNex.Core.Network.Downloader
{
	public interface IDownloadNotify
	{
		string DownloadKey { get; }
		void DownloadReady(BaseDownloadHandle handle);
	}
}
