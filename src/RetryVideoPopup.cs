/*
 * On show, credits a video reward, plays the reward particles and asks whether to watch another
 * video. Configuration parameters are read by index: 0 is the quantity as a string, 1 is true for
 * Gold and false for Money, and 2 says whether another video may be offered.
 */
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;
using UnityEngine;

public class RetryVideoPopup : WindowLogic
{
	protected override void WindowShown(Window window)
	{
		AddPrize();

        RetryVideoPopupViewConfigurator viewConfigurator = window.WindowViewConfigurator as RetryVideoPopupViewConfigurator;
        if (viewConfigurator != null)
            viewConfigurator.ShowParticles();
	}

	public void CancelQuestion()
	{
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void AcceptQuestion()
	{
		if ((bool)Window.WindowViewConfigurator.Configuration.parameters[2]) 
		{
			//Checking what window has controll, if is a player config window, the video must track it
			var zone = (VideoRequestZone)((Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.PlayerConfiguration) ? 1 : 2);
			Debug.Log("[RETRYVIDEO] - Retrying video from: " + zone);

			// A second watched video calls VideoWatched, which reruns WindowShown and so credits
			// the same prize again from the same configuration.
			Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(zone, VideoWatched);
		}
		else
			CancelQuestion();
	}

	private void VideoWatched()
	{
        WindowShown(Window);
	}

	public void ButtonNoPressed()
	{
		Singleton<WindowManager>.Instance.Back(true);
	}

	private void AddPrize()
	{
		var prizeInfo = Window.WindowViewConfigurator.Configuration;

		// The quantity is parsed from a string, so a non-numeric value throws. A quantity of 0
		// grants nothing.
		int quantity = int.Parse((string)prizeInfo.parameters[0]);
		if(quantity == 0)
			return;

		bool isGold = (bool)prizeInfo.parameters[1];

		if (isGold)
		{
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold, quantity, CurrencyContext.NoIAP);
			// Gold is reported as premium currency and Money as main currency, tagged with the
			// current window id.
			Singleton<SingletonAnalyticsManager>.Instance.ResourceVideoWatched(SingletonAnalyticsManager.resourceCurrency.premiumCurrency, quantity, Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString());
		}
		else
		{  
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, quantity, CurrencyContext.NoIAP);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceVideoWatched(SingletonAnalyticsManager.resourceCurrency.mainCurrency, quantity, Singleton<WindowManager>.Instance.CurrentWindow.WindowId.ToString());
		}
	}
}
