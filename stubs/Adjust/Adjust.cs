/*
 * Stand-in for the Adjust SDK's entry point (analytics attribution): every tracked event is kept, in
 * order, in TrackedEvents (a test reads it) and logged; nothing leaves the machine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public static class Adjust
    {
        private static readonly List<AdjustEvent> s_events = new List<AdjustEvent>();

        public static IReadOnlyList<AdjustEvent> TrackedEvents
        {
            get { return s_events; }
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            s_events.Add(adjustEvent);
            Debug.Log("[Adjust] trackEvent " + adjustEvent.EventToken + (adjustEvent.Revenue.HasValue ? string.Format(" revenue {0} {1}", adjustEvent.Revenue.Value, adjustEvent.Currency) : string.Empty));
        }
    }
}
