/* Stand-in for UI Extensions' SoftMaskScript, which fades a UI element out at a mask's edges: it keeps its mask settings. */
namespace UnityEngine.UI.Extensions
{
    public class SoftMaskScript : MonoBehaviour
    {
        public RectTransform MaskArea;
        public Texture AlphaMask;
        public float CutOff;
    }
}
