/* Stand-in for the engine's rect transform helpers, as plain maths over the rect's world corners. */
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>Whether a screen point falls in the rect as the camera (or, without one, the screen) sees it.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector2 p = corner;
                if (cam != null)
                {
                    Vector3 v = cam.WorldToViewportPoint(corner);
                    p = new Vector2(v.x * cam.pixelWidth, v.y * cam.pixelHeight);
                }
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            return screenPoint.x >= min.x && screenPoint.x <= max.x && screenPoint.y >= min.y && screenPoint.y <= max.y;
        }
    }
}
