/*
 * Turns the amount in the window's first parameter into a gold price. If the player has enough
 * gold, it swaps that gold for money at 200 money per gold, logs the exchange and closes the
 * window. Otherwise it opens the shop popup instead.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class ExchangeMoneyLogic : WindowLogic
{
	public ExchangeMoneyLogic()
	{
	}

	public void ExchangeGold()
	{
		// parameters[0] is cast straight to int, so it must hold a boxed int; if the conversion
		// gives 3, the player pays 3 gold and receives 3 * 200 = 600 money.
		int goldCost = Singleton<SingletonCurrencyManager>.Instance.MoneyToGoldConversion((int)this.Window.WindowViewConfigurator.Configuration.parameters[0]);
		if (Singleton<SingletonCurrencyManager>.Instance.Gold >= goldCost)
		{
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, goldCost, CurrencyContext.NoIAP);
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, goldCost * 200, CurrencyContext.NoIAP);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceExcangeGoldForCash(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, goldCost, "Skills");
			Singleton<WindowManager>.Instance.Back(true);
		}
		else
		{
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, null);
			Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
		}
	}
}
