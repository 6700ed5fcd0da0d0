/* Stand-in for the engine's 2D ray hit: no collider when nothing was hit (the stand-in's rays hit nothing). */
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Vector2 point { get; }
        public Collider2D collider { get; }
    }
}
