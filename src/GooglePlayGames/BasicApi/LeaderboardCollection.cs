/*
 * Numbering starts at 1, so Social is 2 and a zero default matches no member.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}
}
