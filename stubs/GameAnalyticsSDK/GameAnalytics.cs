/*
 * Stand-in for the GameAnalytics SDK's entry point (analytics): every event the game sends is kept,
 * in order, in RecordedEvents (a test reads it) and logged; nothing leaves the machine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        /// <summary>
        /// One event as given: Kind is Design, Progression, Resource, Business or CustomDimension01;
        /// EventId its parts joined by ':' (status or flow first); Value its value, score or amount.
        /// </summary>
        public sealed class RecordedEvent
        {
            public RecordedEvent(string kind, string eventId, double? value)
            {
                Kind = kind;
                EventId = eventId;
                Value = value;
            }

            public string Kind { get; private set; }

            public string EventId { get; private set; }

            public double? Value { get; private set; }

            public override string ToString()
            {
                return Kind + " " + EventId + (Value.HasValue ? " = " + Value.Value : string.Empty);
            }
        }

        /// <summary>
        /// Grows for the whole process and is never cleared; the real SDK keeps no such list and
        /// sends its events to its servers.
        /// </summary>
        private static readonly List<RecordedEvent> s_events = new List<RecordedEvent>();

        public static IReadOnlyList<RecordedEvent> RecordedEvents
        {
            get { return s_events; }
        }

        public static void NewDesignEvent(string eventName)
        {
            Record("Design", eventName, null);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record("Design", eventName, eventValue);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record("Progression", progressionStatus + ":" + progression01, null);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02)
        {
            Record("Progression", progressionStatus + ":" + progression01 + ":" + progression02, null);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
        {
            Record("Progression", progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03, null);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
        {
            Record("Progression", progressionStatus + ":" + progression01 + ":" + progression02 + ":" + progression03, score);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Record("Resource", string.Join(":", flowType, currency, itemType, itemId), amount);
        }

        /// <summary>The receipt and signature are only logged.</summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Record("Business", string.Join(":", currency, itemType, itemId, cartType), amount);
            Debug.Log("[GameAnalytics] receipt: " + receipt + ", signature: " + signature);
        }

        public static void SetCustomDimension01(string customDimension)
        {
            // Recorded as an event of its own, whereas the SDK only sets a dimension that goes
            // along with later events.
            Record("CustomDimension01", customDimension, null);
        }

        internal static void Record(string kind, string eventId, double? value)
        {
            RecordedEvent recorded = new RecordedEvent(kind, eventId, value);
            s_events.Add(recorded);
            Debug.Log("[GameAnalytics] " + recorded);
        }
    }
}
