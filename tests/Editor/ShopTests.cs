/*
 * The shop: coins bought with gold; gems, remove-ads and double coins go to the billing stand-in,
 * which answers unpaid (the purchase is cancelled, nothing is granted) unless a test sets it paid;
 * the purchases restored at start.
 */
using System.Linq;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    public class ShopTests
    {
        /// <summary>
        /// Opens the shop from the money counter and returns its live popup, so a test can call the
        /// purchase methods on it directly.
        /// </summary>
        private static ShopPopup OpenShop()
        {
            StartWorld.Tap<GUIMoneyCounter>("ShowShop");
            Assert.Equal(WindowId.ShopPopup, StartWorld.Popup);
            return Object.FindObjectsOfType<ShopPopup>().First(s => s.isActiveAndEnabled);
        }

        [Fact]
        public void UnpaidStoreGrantsNothingButCoinsForGold()
        {
            StartWorld.StartAtMain();
            SingletonInAppManager store = SingletonInAppManager.Instance;
            Assert.True(store.initializedInApps);
            Assert.False(store.HasPaidForInApps());

            ShopPopup shop = OpenShop();
            shop.PurchaseCoins(1);
            // Coin pack 1 traded all 10 gold for 1000 money.
            StartWorld.AssertCurrency(0, 1600);

            shop.PurchaseCoins(1);
            // With no gold left, the same pack brings up a question that suggests the Gems1
            // purchase instead.
            Assert.Equal((WindowId.YesOrNoPopup, IAPType.Gems1), (StartWorld.Popup, store.SuggestedIAP));
            StartWorld.Tap<YesOrNoPopupLogic>("AcceptQuestion");
            Host.Run(0.5f);
            // The unpaid answer cancels that purchase: the suggestion is cleared, Purchasing is
            // off, and the Purchasing input lock is released.
            Assert.Equal((IAPType.None, false), (store.SuggestedIAP, store.Purchasing));
            Assert.DoesNotContain(InputManagerLockContext.Purchasing, InputManager.Instance.LockedContexts);

            StartWorld.Press("Escape");
            // Remove-ads bought from the main menu also stays unpaid and grants nothing.
            StartWorld.Tap<Main>("PurchaseNoAds");
            Host.Run(0.5f);
            Assert.False(store.HasPaidForInApps());
            StartWorld.AssertCurrency(0, 1600);
        }

        [Fact]
        public void PaidStoreGrantsGemsNoAdsAndDoubleCoins()
        {
            // TestPaid is a static switch, so it is set back in finally; without that, the later
            // tests would get a paid store even after a failed assert.
            GoogleIAB.TestPaid = true;
            try
            {
                StartWorld.StartAtMain();
                OpenShop().PurchaseGems(2);
                Host.Run(0.5f);
                Assert.True(Blackboard.Instance.slot.PaidsInApp);
                // Gem pack 2 adds 65 gold, 10 to 75, and marks the slot as having paid.
                StartWorld.AssertCurrency(75, 600);
                StartWorld.Press("Escape");

                StartWorld.Tap<Main>("PurchaseNoAds");
                Host.Run(0.5f);
                Assert.True(Blackboard.Instance.slot.NoAds);

                StartWorld.Tap<Main>("GoToFriendly");
                StartWorld.StartMatch();
                StartWorld.EndMatch(1, 0);
                Assert.Equal(WindowId.ScoreMenu, StartWorld.Window);
                int money = Blackboard.Instance.slot.Money;
                // Double coins is bought from the score menu after a won match; the test checks
                // only that money grew, not by how much.
                StartWorld.Tap<ScoreMenu>("X2Button");
                Host.Run(0.5f);
                Assert.True(Blackboard.Instance.slot.DoubleCoins);
                Assert.True(Blackboard.Instance.slot.Money > money);
            }
            finally
            {
                GoogleIAB.TestPaid = false;
            }
        }
    }
}
