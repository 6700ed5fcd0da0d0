/*
 * Logic of the daily reward popup. It holds the zero-based currentDay set by its view configurator
 * and pays that day's reward on accept. It also offers a rewarded video that doubles the reward.
 * The Get It button stays disabled for two seconds after Start. A watched video sets a flag on the
 * video ads manager, which AddMoney reads to double the pay and then clears. Returning from pause
 * refreshes the buttons.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPopup : WindowLogic
{
    public Button    getItButton;
    /// <summary>
    /// Stays -1 until a view configurator sets it. AddMoney uses it as an index into
    /// Constants.dailyRewardList.
    /// </summary>
    public int       currentDay = -1;
    public Button    videoButton;
    public Text      videoText;
    public Animator[] x2BadgesAnimators;

    private void OnApplicationPause(bool isPaused)
    {
        if(!isPaused)
        {
            UpdateGUI();
        }
    }
    
    private void Start()
    {
        EnableGetItButtonWithDelay();
    }

    private void AddMoney()
    {
        // Amounts below 50 are paid as Gold and logged as premium currency, all others as Money.
        // For example, 30 pays 30 Gold, or 60 after a video.
        if(Constants.dailyRewardList[currentDay] < 50)
        {
            if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards)
            {
                // Doubles the entry inside Constants.dailyRewardList itself, so the list holds the
                // doubled value from then on.
                Constants.dailyRewardList[currentDay] *= 2;
            }

            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Gold,
                Constants.dailyRewardList[currentDay], CurrencyContext.NoIAP);

            Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(
                SingletonAnalyticsManager.resourceCurrency.premiumCurrency, Constants.dailyRewardList[currentDay], 
                "Daily" + currentDay.ToString("00"));
        }
        else
        {
            if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards)
            {
                Constants.dailyRewardList[currentDay] *= 2;
            }

            Singleton<SingletonCurrencyManager>.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money,
                Constants.dailyRewardList[currentDay], CurrencyContext.NoIAP);

            Singleton<SingletonAnalyticsManager>.Instance.ResourceGetFreeCurrency(
                SingletonAnalyticsManager.resourceCurrency.mainCurrency, Constants.dailyRewardList[currentDay],
                "Daily" + currentDay.ToString("00"));
        }

        if(Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards)
        {
            // Clears the flag once paid, so the next reward is not doubled without a new video.
            Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards = false;
        }
    }

    private void PlayTheButtonSound()
    {
    }

    public void EnableGetItButtonWithDelay()
    {
        getItButton.interactable = false;
        // Invoke looks the method up by its name string, so renaming EnableGetItButton would stop
        // the button from re-enabling.
        Invoke("EnableGetItButton", 2f);
    }

    private void EnableGetItButton()
    {
        getItButton.interactable = true;
    }

    public void AcceptDailyReward()
    {
        getItButton.interactable = false;
        videoButton.interactable = false;

        PlayTheButtonSound();
        AddMoney();

        Singleton<WindowManager>.Instance.Back(true);
    }

    public void DoubleRewardByVideo()
    {
        DisableInput();
        // The callbacks decide the outcome: VideoWatched pays doubled and closes, while
        // VideoNotWatched restores the buttons.
        Singleton<SingletonVideoAdsManager>.Instance.ShowVideo(VideoRequestZone.DailyReward, VideoWatched, VideoNotWatched);
    }

    private void DisableInput()
    {
        getItButton.interactable = false;
        videoButton.interactable = false;
    }

    private void EnableInput()
    {
        getItButton.interactable = true;
    }

    private void VideoNotWatched()
    {
        videoButton.interactable = true;

        EnableInput();

        UpdateGUI();
    }

    private void VideoWatched()
    {
        // The flag must be set before AcceptDailyReward below, because AddMoney reads it to decide
        // on doubling.
        Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards = true;

        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendDoubleDailyRewardConversionEvent();

        EnableInput();
        UpdateGUI();

        AcceptDailyReward();
    }

    private void UpdateGUI()
    {
        // While no video has been watched, the video button stays visible and Get It is enabled
        // only if a video is available. After a video, the video button is hidden and Get It is
        // enabled.
        if(!Singleton<SingletonVideoAdsManager>.Instance.videoWatchedInRewards)
        {
            if(Singleton<SingletonVideoAdsManager>.Instance.IsVideoAvailable)
            {
                EnableGetItButton();
            }
            
            videoButton.gameObject.SetActive(true);
        }
        else
        {
            videoButton.gameObject.SetActive(false);
            EnableGetItButton();
        }
    }
}
