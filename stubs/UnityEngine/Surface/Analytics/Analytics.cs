/* Stand-in for the engine's analytics service: events are written to the log. */
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] " + customEventName + (eventData == null ? string.Empty : " " + string.Join(", ", eventData)));
        }
    }
}
