/*
 * Result of a token refresh that adds the refreshed AccessToken to the common IResult fields.
 */
namespace Facebook.Unity
{
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
