/*
 * Internal delegate with no parameters that returns an int.
 */
namespace ElmeNex.Platform.iOS.ReplayKit
{
	internal delegate int internalCall();
}
