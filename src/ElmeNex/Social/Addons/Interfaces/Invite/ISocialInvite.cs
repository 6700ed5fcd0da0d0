/*
 * An invite received or sent through a social addon.
 */
namespace ElmeNex.Social.Addons.Interfaces.Invite
{
	public interface ISocialInvite
	{
	}
}
