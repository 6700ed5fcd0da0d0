/* Stand-in for the engine's analytics service: the namespace the game imports; it sends no event through it. */
namespace UnityEngine.Analytics
{
    public static class Analytics
    {
    }
}
