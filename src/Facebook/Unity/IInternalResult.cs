/*
 * Internal result variant that adds a CallbackId string to the IResult fields.
 */
namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}
}
