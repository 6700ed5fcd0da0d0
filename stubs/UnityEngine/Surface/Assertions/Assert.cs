/* Stand-in for the engine's assertions: the namespace the game imports; it calls none of them. */
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
