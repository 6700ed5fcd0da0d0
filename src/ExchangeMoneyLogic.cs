using ElmeNex.Core.Utils;
using UnityEngine;

public class ExchangeMoneyLogic : WindowLogic
{
	public ExchangeMoneyLogic()
	{
	}

	public void ExchangeGold()
	{
		int num = Singleton<SingletonCurrencyManager>.Instance.MoneyToGoldConversion((int)this.Window.WindowViewConfigurator.Configuration.parameters[0]);
		if (Singleton<SingletonCurrencyManager>.Instance.Gold >= num)
		{
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, num, CurrencyContext.NoIAP);
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, num * 200, CurrencyContext.NoIAP);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceExcangeGoldForCash(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, num, "Skills");
			Singleton<WindowManager>.Instance.Back(true);
		}
		else
		{
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.ShopPopup, null);
			Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendShopAccessInteractionEvent();
		}
	}
}
