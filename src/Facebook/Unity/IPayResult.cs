/*
 * Payment result that adds a numeric error code stored as a long.
 */
namespace Facebook.Unity
{
	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}
}
