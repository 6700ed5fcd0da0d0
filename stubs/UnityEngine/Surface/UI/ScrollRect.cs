/* Stand-in for the engine's UI scroll view: its content, position and motion values; nothing scrolls by itself. */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float decelerationRate { get; set; } = 0.135f;
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
