/*
 * Social user with a flag saying whether they are an app friend.
 */
namespace ElmeNex.Social.Addons.Interfaces.Friend
{
	public interface ISocialFriend : ISocialUser
	{
		bool IsAppFriend { get; }
	}
}
