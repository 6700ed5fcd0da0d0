/*
 * Currency rules: the gold that covers a missing amount of money (the exchange popup's price).
 */
using UnityEngine;
using Xunit;

namespace Tests.Editor
{
    public class CurrencyTests
    {
        [Fact]
        public void MissingMoneyCostsGoldRoundedUp()
        {
            Host.Reset();
            SingletonCurrencyManager currency = SingletonCurrencyManager.Instance;
            Assert.Equal(2, currency.MoneyToGoldConversion(250));
            Assert.Equal(1, currency.MoneyToGoldConversion(200));
            Assert.Equal(0, currency.MoneyToGoldConversion(0));
        }
    }
}
