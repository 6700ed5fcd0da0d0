/*
 * Stand-in for the GameAnalytics SDK's native wrapper (analytics) that GA_Design in src calls: design
 * events go to the same record as GameAnalytics.NewDesignEvent.
 */
namespace GameAnalyticsSDK.Wrapper
{
    public static class GA_Wrapper
    {
        public static void AddDesignEvent(string eventName)
        {
            GameAnalytics.Record("Design", eventName, null);
        }

        public static void AddDesignEvent(string eventName, float eventValue)
        {
            GameAnalytics.Record("Design", eventName, eventValue);
        }
    }
}
