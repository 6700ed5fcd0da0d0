/* Stand-in for the engine's pointer event record handed to pointer handlers (the game reads nothing from it). */
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}
