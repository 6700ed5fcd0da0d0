/*
 * Message list, plus build-then-request sending that returns a bool.
 */
namespace ElmeNex.Social.Addons.Interfaces.Message
{
	public interface ISocialMessageManager
	{
		ISocialMessage[] GetMessages { get; }

		ISendMessageData BuildSendMessageData();

		bool RequestSendMessage(ISendMessageData data);
	}
}
