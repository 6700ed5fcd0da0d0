/*
 * Input of an invite send.
 */
namespace ElmeNex.Social.Addons.Interfaces.Invite
{
	public interface ISendInviteData
	{
	}
}
