/*
 * Cache kinds; UNDEFINED is zero, so an unset field reads as UNDEFINED.
 */
namespace ElmeNex.Core.Network.Downloader.Enums
{
	public enum DownloadCacheType
	{
		UNDEFINED,
		PERSISTENT,
		VOLATILE,
	}
}
