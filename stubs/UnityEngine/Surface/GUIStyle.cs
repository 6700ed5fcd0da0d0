/* Stand-in for the engine's immediate-mode GUI style: the values set on it. */
namespace UnityEngine
{
    public class GUIStyle
    {
        public FontStyle fontStyle { get; set; }
    }
}
