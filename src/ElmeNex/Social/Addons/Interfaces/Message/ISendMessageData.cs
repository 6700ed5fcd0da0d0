/*
 * Input of a message send, checked with IsValid before it goes out.
 */
using ElmeNex.Core.Addons.Interfaces.Op;

namespace ElmeNex.Social.Addons.Interfaces.Message
{
	public interface ISendMessageData : IOpData
	{
	}
}
