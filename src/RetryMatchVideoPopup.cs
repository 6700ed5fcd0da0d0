/*
 * Drives a popup that offers to retry a lost match by watching a video ad or by paying 2 Gold. A
 * finished video or payment shows a thank-you view and closes after three seconds, and
 * WindowHidden then restarts the match. Every other way out sets the game state to Over. While the
 * popup is shown it listens to WindowManager.OnWindowHidden: WindowShown subscribes and
 * WindowPreHide unsubscribes.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.SaveGame;
using ElmeNex.Core.Utils;

public class RetryMatchVideoPopup : WindowLogic
{
	[UnityEngine.SerializeField] private SpinnerController spinnerController;

	/// <summary>
	/// WindowHidden reads this to choose between restarting the match and ending the game.
	/// </summary>
	private bool videoWatchedOrPayMade = false;
    /// <summary>
    /// While set, the hiding of an InfoPopup reruns the unable-to-present path. That path clears
    /// the flag, so it fires once.
    /// </summary>
    private bool errorInQueue = false;

    protected override void WindowShown(Window window)
    {
        // The radial spinner runs for the configured VideoRequestTimeout.
        spinnerController.StartSpinnerOfType(SpinnerController.SpinnerType.Radial, Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
        Singleton<WindowManager>.Instance.OnWindowHidden += OnWindowHide;
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        Singleton<WindowManager>.Instance.OnWindowHidden -= OnWindowHide;
    }

    private void OnWindowHide(Window window)
    {
        if (window.WindowId == WindowId.InfoPopup && errorInQueue)
            UnableToPresentVideo();
    }

	public void WatchVideo() {

        // The first callback is the success path and the second is the not-watched path.
        Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.Match, VideoWatchedOrPaymentMade, VideoNotWatched);

        spinnerController.gameObject.SetActive(false);

    }

	public void WasteGemsToRetry()
	{
		// Price of a retry in Gold.
		int cost = 2;

		if (cost <= Singleton<Blackboard>.Instance.slot.Gold)
		{
			Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Substract, Currency.Gold, cost, CurrencyContext.NoIAP);
			Singleton<SingletonAnalyticsManager>.Instance.ResourceUseGemsToRetry(SingletonAnalyticsManager.resourceCurrency.premiumCurrency,cost);
			VideoWatchedOrPaymentMade();
		}
		else
		{
			// For example, with 0 Gold the shortfall is 2. It is used to find an IAP pack and to
			// fill the GEMSNEEDED placeholder.
			int goldMissing = cost - Singleton<SingletonCurrencyManager>.Instance.Gold;

			Singleton<SingletonInAppManager>.Instance.SuggestedIAP = Singleton<SingletonInAppManager>.Instance.FindIAP(Currency.Gold, goldMissing);

			var IAP = Singleton<SingletonInAppManager>.Instance.GetIAPInfo(Singleton<SingletonInAppManager>.Instance.SuggestedIAP) as IAPCurrency;
			string description = Localization.Get("GEMSIAPOFFERED");
			description = description.Replace("GEMSNEEDED", goldMissing.ToString());
			description = description.Replace("GEMSOFFERED", IAP.TotalUnits.ToString());
			description = description.Replace("PRICE", IAP.Price.ToString());

			// The parameters, in order, are the title, the description, the confirm label and the
			// cancel label.
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup, new WindowViewConfiguration(WindowContext.SuggestGemsPurchase, new List<object>() { Localization.Get("NOTENOUGHGEMS"), description, Localization.Get("Buy"),Localization.Get("Cancel")}));
		}
	}

	public void VideoWatchedOrPaymentMade()
	{
		var viewConfigurator = Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
		viewConfigurator.SetVideoWatchedOrPaymentCompletedView();
		videoWatchedOrPayMade = true;
        // Invoke finds the method by name, so renaming Close breaks the delayed close.
        Invoke("Close", 3f);
	}

	void VideoNotWatched ()
	{
		DidAbortVideo();
	}

	public void DidAbortVideo()
	{
		var viewConfigurator = Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
		viewConfigurator.SetVideoAbortedView();
        Invoke("Close", 3f);
    }

	public void UnableToPresentVideo()
	{
        errorInQueue = false;

        var viewConfigurator = Window.WindowViewConfigurator as RetryMatchVideoPopupViewConfigurator;
		viewConfigurator.SetUnableToPresentVideoView();

        spinnerController.gameObject.SetActive(true);
        spinnerController.StartSpinnerOfType(SpinnerController.SpinnerType.Radial, Singleton<Blackboard>.Instance.config.serverDataSave.VideoRequestTimeout);
    }

    public void VideoTimeOut()
    {
        Close();
    }

    public void CloseButtonAction()
    {
        Close();
    }

    private void Close()
    {
        Singleton<WindowManager>.Instance.Back(true);     
    }

    protected override void WindowHidden(Window window)
    {

        // Only a watched video or a payment restarts the match; closing, aborting or timing out
        // ends it.
        if (videoWatchedOrPayMade)
        {
            Singleton<GameManager>.Instance.RestartMatch();
        }
        else
        {
            Singleton<GameManager>.Instance.gameState = GameManager.Game.Over;            
        }
    }
}
