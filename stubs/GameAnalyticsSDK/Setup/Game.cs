/*
 * Stand-in for the GameAnalytics SDK's setup record of a game (analytics), listed by Studio in src.
 */
namespace GameAnalyticsSDK.Setup
{
    public class Game
    {
        public string Name { get; set; }
    }
}
