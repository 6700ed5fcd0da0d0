/*
 * Open Graph action kinds for requests; SEND is zero and so the default.
 */
namespace Facebook.Unity
{
	public enum OGActionType
	{
		SEND = 0,
		ASKFOR = 1,
		TURN = 2
	}
}
