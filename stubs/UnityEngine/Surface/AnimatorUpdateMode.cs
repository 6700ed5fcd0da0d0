/* Stand-in for the engine's animator update modes: which clock moves an animator's states. */
namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }
}
