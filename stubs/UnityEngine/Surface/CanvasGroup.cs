/* Stand-in for the engine's canvas group: alpha and input flags for a UI subtree. */
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
