/* Stand-in for UI Extensions' ScrollRectEx, a scroll view that passes drags on to its parents: here a plain ScrollRect. */
namespace UnityEngine.UI.Extensions
{
    public class ScrollRectEx : ScrollRect
    {
    }
}
