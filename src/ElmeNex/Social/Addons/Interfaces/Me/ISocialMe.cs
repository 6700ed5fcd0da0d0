/*
 * The signed-in player as a social user.
 */
namespace ElmeNex.Social.Addons.Interfaces.Me
{
	public interface ISocialMe : ISocialUser
	{
	}
}
