/*
 * Generic callback type whose argument is constrained to IResult, so every handler can read the
 * error, cancelled and raw fields.
 */
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
