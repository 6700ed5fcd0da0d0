/*
 * Exposes the friend list as an array property.
 */
namespace ElmeNex.Social.Addons.Interfaces.Friend
{
	public interface ISocialFriendManager
	{
		ISocialFriend[] GetFriends { get; }
	}
}
