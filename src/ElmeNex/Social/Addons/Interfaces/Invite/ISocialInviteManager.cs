/*
 * Invite access, where sending follows the build-then-request pattern.
 */
namespace ElmeNex.Social.Addons.Interfaces.Invite
{
	public interface ISocialInviteManager
	{
		ISocialInvite[] GetInvites();

		ISendInviteData BuildSendInviteData();

		void RequestSendInvite(ISendInviteData data);
	}
}
