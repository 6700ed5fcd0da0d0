/* Stand-in for the engine's UI layout group base: its padding; no layout is computed. */
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        public virtual void CalculateLayoutInputVertical()
        {
        }
    }
}
