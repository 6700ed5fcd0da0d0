using UnityEngine;

namespace GameAnalyticsSDK.Events {
	public static class GA_Design {
		public static void NewEvent(string eventName, float eventValue) {
            CreateNewEvent (eventName, eventValue);
		}

		public static void NewEvent(string eventName) {
			CreateNewEvent (eventName);
		}

		private static void CreateNewEvent(string eventName, float? eventValue = null) {
			if (eventValue != null) {
				GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent (eventName, (float)eventValue);
			} else {
				GameAnalyticsSDK.Wrapper.GA_Wrapper.AddDesignEvent (eventName);
			}
		}
	}
}
