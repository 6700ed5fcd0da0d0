/*
 * TopScores is 1 and PlayerCentered is 2, so zero matches no member.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}
}
