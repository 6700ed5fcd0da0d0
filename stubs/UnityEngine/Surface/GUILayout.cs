/* Stand-in for the engine's immediate-mode GUI layout: nothing is drawn and no button is ever pressed. */
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }

        public static void Space(float pixels)
        {
        }

        public static void Label(string text)
        {
        }

        public static bool Button(string text)
        {
            return false;
        }
    }
}
