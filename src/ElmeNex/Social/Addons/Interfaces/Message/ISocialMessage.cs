/*
 * Social message with an addon type, an id, an incoming flag, the sending friend and the body
 * text.
 */
using ElmeNex.Social.Addons.Interfaces.Friend;

namespace ElmeNex.Social.Addons.Interfaces.Message
{
	public interface ISocialMessage
	{
		string AddonType { get; }

		string MessageID { get; set; }

		bool IsInMessage { get; }

		ISocialFriend Sender { get; set; }

		string Body { get; set; }
	}
}
