/* Stand-in for the engine's record of a clip playing in an animator state. */
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
    }
}
