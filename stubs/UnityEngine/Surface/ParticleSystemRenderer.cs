/* Stand-in for the renderer the engine attaches to every particle system. */
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
