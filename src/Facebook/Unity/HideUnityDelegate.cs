/*
 * Callback type taking one flag that reports whether the Unity view is shown.
 */
namespace Facebook.Unity
{
	public delegate void HideUnityDelegate(bool isUnityShown);
}
