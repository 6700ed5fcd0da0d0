/*
 * Daily is 1, Weekly 2 and AllTime 3, so a default of zero is unnamed.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}
}
