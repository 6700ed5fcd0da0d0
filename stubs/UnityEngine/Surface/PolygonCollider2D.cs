/* Stand-in for the engine's polygon collider: its outline points. */
namespace UnityEngine
{
    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }
}
