/*
 * Input of a score post.
 */
namespace ElmeNex.Social.Addons.Interfaces.Leaderboard
{
	public interface IPostScoreData
	{
	}
}
