/*
 * Whether data may come from the cache or must come from the network; the cache-allowed option is
 * zero.
 */
namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
