/*
 * Social addon that joins the addon lifecycle with wall posts, messages, friends, leaderboards and
 * invites in one interface, and gives access to the current user through GetMe.
 */
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Addons.Interfaces.Invite;
using ElmeNex.Social.Addons.Interfaces.Leaderboard;
using ElmeNex.Social.Addons.Interfaces.Me;
using ElmeNex.Social.Addons.Interfaces.Message;
using ElmeNex.Social.Addons.Interfaces.Wall;

namespace ElmeNex.Social.Addons.Interfaces
{
	public interface ISocialAddon : IAddon, ISocialWallManager, ISocialMessageManager, ISocialFriendManager, ISocialLeaderboard, ISocialInviteManager
	{
		ISocialMe GetMe { get; }
	}
}
