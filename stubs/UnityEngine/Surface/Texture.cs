/* Stand-in for the engine's texture base: a size, nothing drawn. */
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
