/*
 * What a session tells the analytics stand-ins: the screens shown, a gems purchase (design, business,
 * resource and Adjust revenue events) and a won friendly match (its start and end progression, the
 * end-of-game design event and the goals as resources), with the values the code gives.
 */
using System.Linq;
using com.adjust.sdk;
using GameAnalyticsSDK;
using Tests.Match;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    /// <summary>
    /// A single session buys gems from the main menu and then wins a friendly; the events the code
    /// sent are then checked as text.
    /// </summary>
    public class AnalyticsJobTests
    {
        [Fact]
        public void TheScreensAPurchaseAndAMatchReachTheAnalytics()
        {
            // Counts are taken before the session, and the events are later read with Skip, so
            // events from earlier tests are ignored.
            int sent = GameAnalytics.RecordedEvents.Count, tracked = Adjust.TrackedEvents.Count;
            try
            {
                // The callback buys gems and then taps the friendly, so the purchase's events are
                // sent before the match's.
                MatchWorld.Begin(() =>
                {
                    StartWorld.Tap<GUIMoneyCounter>("ShowShop");
                    // TestPaid lets the gem purchase succeed, and the finally block clears it even
                    // when an assertion fails.
                    GoogleIAB.TestPaid = true;
                    Object.FindObjectOfType<ShopPopup>().PurchaseGems(3);
                    Host.Run(0.5f);
                    WindowManager.Instance.Back(true);
                    StartWorld.Tap<Main>("GoToFriendly");
                });
                // One goal into the right goal and the final second make the user win 1-0, which
                // sets up the Win and Complete events.
                MatchWorld.BallIntoGoal("Goal Right");
                MatchWorld.BannerEnds("Goal");
                MatchWorld.LastSeconds(1);
                Assert.True(Host.RunUntil(() => StartWorld.Window == WindowId.ScoreMenu, 20), "at " + StartWorld.Window);
            }
            finally
            {
                GoogleIAB.TestPaid = false;
            }

            string[] events = GameAnalytics.RecordedEvents.Skip(sent).Select(e => e.ToString()).ToArray();
            Assert.Contains("Design Navigation:Main", events);
            Assert.Contains("Progression Start:Menu:Main:Level_1", events);
            Assert.Contains("Design IAP:Main:gems3:OK", events);
            Assert.Contains("Business :premiumCurrency:gems3:Main = 0", events);
            Assert.Contains("Resource Source:premiumCurrency:IAP:gems3 = 150", events);
            Assert.Contains("Progression Start:Friendly:Level_1", events);
            Assert.Contains("Resource Source:Goal:Game:Points = 1", events);
            Assert.Contains("Progression Complete:Friendly:Friendly:Level_1 = 1", events);
            Assert.Contains("Design End_Game:Win:Friendly:Friendly:Level_1 = 1", events);
            // Single fails unless the session tracked exactly one Adjust event, which must be the
            // purchase with the token, revenue and currency shown.
            AdjustEvent purchase = Assert.Single(Adjust.TrackedEvents.Skip(tracked));
            Assert.Equal("ADJUST_EVENT_TOKEN_TIER10", purchase.EventToken);
            Assert.Equal(7.0, purchase.Revenue.Value, 3);
            Assert.Equal("EUR", purchase.Currency);
        }
    }
}
