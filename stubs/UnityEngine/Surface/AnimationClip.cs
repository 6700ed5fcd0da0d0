/* Stand-in for the engine's animation asset: a named placeholder, no keys. */
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
