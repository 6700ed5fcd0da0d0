/* Stand-in for the engine's touch record. */
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, has no position.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float deltaTime { get; set; }
        public float maximumPossiblePressure { get; set; }
        public Vector2 deltaPosition { get; set; }
    }
}
