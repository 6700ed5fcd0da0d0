/* Stand-in for UI Extensions' UISelectableExtension, which adds press events to a selectable: a plain component the game enables and disables. */
namespace UnityEngine.UI.Extensions
{
    public class UISelectableExtension : MonoBehaviour
    {
    }
}
