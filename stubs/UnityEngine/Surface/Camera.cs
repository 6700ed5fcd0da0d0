/* Stand-in for the engine's camera: view values and plain view maths over the screen size; nothing drawn. */
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The part of the screen drawn to, in 0..1 units.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
        }

        public void Render()
        {
        }

        /// <summary>A world point in 0..1 view units, as an orthographic view facing +z sees it.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float h = orthographicSize * 2f;
            return new Vector3(d.x / (h * aspect) + 0.5f, d.y / h + 0.5f, d.z);
        }
    }
}
