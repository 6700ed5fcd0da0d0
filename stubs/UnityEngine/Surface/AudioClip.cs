/* Stand-in for the engine's sound asset: a named placeholder, no samples. */
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
