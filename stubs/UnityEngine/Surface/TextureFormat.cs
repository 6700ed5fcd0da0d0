/* Stand-in for the engine's texture pixel formats (names only). */
namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
        RGB24 = 3,
        RGBA32 = 4,
        ETC2_RGB = 45
    }
}
