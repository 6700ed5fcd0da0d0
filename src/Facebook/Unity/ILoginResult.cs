/*
 * Login outcome that adds the AccessToken from the login to the IResult fields.
 */
namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}
}
