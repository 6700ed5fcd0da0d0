/*
 * Display modes for the share dialog; AUTOMATIC is zero and so the default.
 */
namespace Facebook.Unity
{
	public enum ShareDialogMode
	{
		AUTOMATIC = 0,
		NATIVE = 1,
		WEB = 2,
		FEED = 3
	}
}
