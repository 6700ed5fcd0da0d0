/*
 * Request verbs for Graph calls; GET is zero, so an unset value means GET.
 */
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET = 0,
		POST = 1,
		DELETE = 2
	}
}
