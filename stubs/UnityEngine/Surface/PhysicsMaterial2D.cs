/* Stand-in for the engine's 2D physics material: bounce and friction values. */
namespace UnityEngine
{
    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
        public float friction { get; set; } = 0.4f;
    }
}
