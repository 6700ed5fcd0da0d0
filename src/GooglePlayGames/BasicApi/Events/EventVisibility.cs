/*
 * Hidden is 1 and Revealed is 2, so zero matches no member.
 */
namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed
	}
}
