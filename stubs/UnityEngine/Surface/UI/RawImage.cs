/* Stand-in for the engine's UI raw image: the texture it holds. */
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
