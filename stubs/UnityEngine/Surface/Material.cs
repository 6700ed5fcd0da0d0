/* Stand-in for the engine's material: the colour it tints with. */
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }
}
