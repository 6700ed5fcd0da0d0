/* Stand-in for the engine's 2D physics material: its bounce. */
namespace UnityEngine
{
    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
    }
}
