/*
 * Posts scores through a built data object; the request returns a bool.
 */
namespace ElmeNex.Social.Addons.Interfaces.Leaderboard
{
	public interface ISocialLeaderboard
	{
		IPostScoreData BuildPostScoreData();

		bool RequestPostScore(IPostScoreData data);
	}
}
