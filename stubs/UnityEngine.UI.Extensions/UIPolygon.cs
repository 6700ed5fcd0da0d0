/*
 * Stand-in for UI Extensions' UIPolygon, a graphic drawing a regular polygon whose vertices sit at
 * given fractions of its radius: it keeps the shape and thickness it is given; nothing is drawn.
 */
namespace UnityEngine.UI.Extensions
{
    public class UIPolygon : MaskableGraphic
    {
        public float thickness = 5f;
        public int sides = 3;
        public float rotation;
        public float[] VerticesDistances = new float[3];

        public void DrawPolygon(int _sides, float[] _VerticesDistances, float _rotation)
        {
            sides = _sides;
            VerticesDistances = _VerticesDistances;
            rotation = _rotation;
        }

        /// <summary>Redraws the polygon with its current values: nothing to do without a renderer.</summary>
        public void Redraw()
        {
        }
    }
}
