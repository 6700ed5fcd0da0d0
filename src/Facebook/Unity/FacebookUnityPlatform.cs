/*
 * Internal list of platforms the Facebook layer tells apart; Unknown is zero and so is the default
 * value.
 */
namespace Facebook.Unity
{
	internal enum FacebookUnityPlatform
	{
		Unknown = 0,
		Android = 1,
		IOS = 2,
		WebGL = 3,
		WebPlayer = 4
	}
}
