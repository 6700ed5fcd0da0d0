/* Stand-in for the engine's polygon collider: a 2D collider of its own kind, with no shape kept. */
namespace UnityEngine
{
    public sealed class PolygonCollider2D : Collider2D
    {
    }
}
