/*
 * Download states numbered Pending 0 to Success 4; Cancelled comes before InProgress, so value
 * order does not follow progress.
 */
namespace ElmeNex.Core.Network.Downloader.Enums
{
	public enum DownloadState
	{
		Pending,
		Cancelled,
		InProgress,
		Failure,
		Success,
	}
}
