/* Stand-in for DOTween's logger, which the game also calls directly: errors go to the engine's log. */
namespace DG.Tweening.Core
{
    public static class Debugger
    {
        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
