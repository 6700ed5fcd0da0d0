/* Stand-in for UnityEngine.RectTransform: the plain layout values of a UI object; its rect is its size
 * plus the share of the parent's rect that its anchors stretch over. */
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        internal override void CopyValues(Transform from)
        {
            base.CopyValues(from);
            if (from is RectTransform rect)
            {
                anchorMin = rect.anchorMin;
                anchorMax = rect.anchorMax;
                pivot = rect.pivot;
                sizeDelta = rect.sizeDelta;
            }
        }

        /// <summary>
        /// anchoredPosition is just the x and y of localPosition in this stub, whatever the anchors
        /// are. In Unity it is measured from the anchors' reference point, so the two differ unless
        /// that point sits at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set
            {
                Vector2 change = new Vector2(value.x - offsetMin.x, value.y - offsetMin.y);
                sizeDelta = new Vector2(sizeDelta.x - change.x, sizeDelta.y - change.y);
                anchoredPosition = new Vector2(anchoredPosition.x + change.x * (1f - pivot.x), anchoredPosition.y + change.y * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x), anchoredPosition.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 change = new Vector2(value.x - offsetMax.x, value.y - offsetMax.y);
                sizeDelta = new Vector2(sizeDelta.x + change.x, sizeDelta.y + change.y);
                anchoredPosition = new Vector2(anchoredPosition.x + change.x * pivot.x, anchoredPosition.y + change.y * pivot.y);
            }
        }

        public Rect rect
        {
            get
            {
                Rect outer = parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);
                float width = sizeDelta.x + outer.width * (anchorMax.x - anchorMin.x);
                float height = sizeDelta.y + outer.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        /// <summary>The rect's corners in world space, clockwise from bottom left.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
