/* Stand-in for the engine's immediate-mode GUI: nothing is drawn and no button is ever pressed. */
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
