/*
 * Runs the window shown after a match. Start reads the final score from Blackboard, writes the
 * result texts and works out match, goal and total coin rewards for the current game mode. It then
 * grants the total through the currency manager. Awake subscribes to engagement and in-app events
 * and OnDestroy unsubscribes, so upload, thumbnail and double-coin purchase handlers act on the
 * same window state. The totals and goal counts set in Start are reused by the share, purchase,
 * rewarded-video and coin-animation code. GoToNext applies per-mode progression first and then
 * picks the next window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;
using ElmeNex.Core.Utils;
using ElmeNex;
using Facebook.Unity;
using DebugTools;

/// <summary>
/// Score window built on WindowLogic; it overrides the WindowPreShow, WindowShown and WindowHidden
/// hooks to sequence the coin animation, the challenges popup and the double-by-video button.
/// </summary>
public class ScoreMenu : WindowLogic
{
    public Text playerScore;
    public Text opponentScore;
    public GameObject scorePanel;

	public Text result;
	public Text matchReward;

    public Text goalsCounter;
    public Text goalsReward;

    public Text totalReward;

    public GameObject survivalRecord;

	public Button buttonX2;
	public Text buttonX2price;

	public GameObject X2Badge;
	public GameObject x2Video;
	public Animator x2VideoAnimator;
	public Text x2VideoText;

	public GameObject everyplayOnWdiget;
	public RawImage everyplayThumbnail;
	public Text everyplayReward;
    public GameObject everyplayOffWidget;

    public GameObject eventRewardWidget;

    /// <summary>
    /// Coin amounts filled in by Start. totalCoins is matchCoins plus goalsCoins, doubled when the
    /// slot's DoubleCoins flag is set, and it is the amount added by the initial grant, by the
    /// double-coins purchase and by the rewarded video.
    /// </summary>
    int matchCoins = 0;
    int goalsCoins = 0;
    int totalCoins = 0;

    /// <summary>
    /// Copies of Blackboard.userScore and cpuScore taken in Start; every later win, draw or loss
    /// check in this class, and the goal reward lookup, compare these copies.
    /// </summary>
    uint playerGoals;
    uint opponentGoals;

    bool videoWatched;

    public GameObject facebook;
    /// <summary>
    /// Share message picked in Start from the win, draw or loss outcome; TakeScreenshot empties it
    /// before adding it to the upload form.
    /// </summary>
    string facebookText = "";

    /// <summary>
    /// Half of matchCoins in most modes, or a quarter of the base award when matchCoins is zero
    /// (Division has no quarter fallback and leaves it at 0); floored to a multiple of 5 and reset
    /// to 0 by TakeScreenshot.
    /// </summary>
    int facebookPrize;

    /// <summary>
    /// Each handler added here is removed in OnDestroy, where the removals are guarded by
    /// IsInstanceValid because the singletons may already be gone at teardown.
    /// </summary>
    void Awake()
	{
		SingletonEngagementManager.Instance.OnEveryplayVideoUpLoaded += EveryplayVideoSuccessfullyLoaded;
		SingletonEngagementManager.Instance.OnEveryplayVideoUpLoadError += EveryplayVideoNotLoaded;
		SingletonEngagementManager.Instance.OnEveryplayThumbnailLoaded += EveryplaySetScreenshot;

		SingletonInAppManager.Instance.OnDoubleCoinsBought += OnDoubleCoinsBought;
    }

    private void InstanceOnOnStateChanged(AdsManager.States state)
    {
        if (state != AdsManager.States.Idle) return;
    }

    /// <summary>
    /// Start runs in a fixed order: price label, score copy, result text, mode rewards, goal
    /// reward, total, and only then ManageTheRewardObtained, which grants the coins. The grant must
    /// come last because it reads the final totalCoins.
    /// </summary>
    void Start()
    {
        ShowDoubleCoinsPrize();

		playerGoals = Blackboard.Instance.userScore;
		opponentGoals = Blackboard.Instance.cpuScore;

		UpdateLabelChallengeAndMedal();

		string TeamLocalName = string.Empty;
		string TeamVisitorName = string.Empty;

		for (int i = 0; i<Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Count; i++)
		{
			if (TeamLocalName == string.Empty)
			{
				TeamLocalName = Blackboard.Instance.UserTeam.Name;
			}

			if (TeamVisitorName == string.Empty)
			{
				TeamVisitorName = Blackboard.Instance.OpponentTeam.Name;
			}
			i++;

			if (TeamLocalName != string.Empty && TeamVisitorName != string.Empty)
			{
				 break;
			}
		}  

		// In Survival only a strict win advances: the round counter rises and can raise the
		// record. For example, from round 3 a win makes it 4 and sets the record to 4 if it was 3.
		// A draw or a loss shows the round reached and resets the counter to 0.
		if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{
			survivalRecord.SetActive(true);
			if (playerGoals > opponentGoals)
			{
				Blackboard.Instance.slot.CurrentSurvival.Round++;
				if (Blackboard.Instance.slot.CurrentSurvival.Round > Blackboard.Instance.slot.SurvivalRecord)
				{
					Blackboard.Instance.slot.SurvivalRecord = Blackboard.Instance.slot.CurrentSurvival.Round;
				}

                result.text = Localization.Get("YOUWINROUND") + " " + Blackboard.Instance.slot.CurrentSurvival.Round + "!";
            }
			else
			{
                result.text = Localization.Get("YOULOSEROUND") + " " + Blackboard.Instance.slot.CurrentSurvival.Round + "!";
                Blackboard.Instance.slot.CurrentSurvival.Round = 0;
			}
		}
		else
		{
			survivalRecord.SetActive(false);
			if (playerGoals > opponentGoals) {
				result.text = Localization.Get ("YOUWIN");
			} else if (playerGoals == opponentGoals) {
				result.text = Localization.Get("DRAW");
			} else {
				result.text = Localization.Get("YOULOSE");
			}
		}
        playerScore.text = playerGoals.ToString();
        opponentScore.text = opponentGoals.ToString();

		// Prize is the outcome multiplier applied to each base award: 1 for a win, 0.5 for a draw
		// and 0 for a loss. FacebookPercentatge halves the resulting match coins.
		float Prize = 0f;
        float FacebookPercentatge = 0.5f; //%

		if (playerGoals > opponentGoals)
        {
			Prize = 1f;
            facebookText = SingletonAlertManager.Instance.facebookMessageVictory();
        }
        else if (playerGoals == opponentGoals)
        {
			Prize = 0.5f;
            facebookText = SingletonAlertManager.Instance.facebookMessageDraw();
		}
        else
        {
			Prize = 0f;
            facebookText = SingletonAlertManager.Instance.facebookMessageLost();
        }

        // With no game mode selected no coins are earned, although the goal reward below can still
        // add coins.
        if(Blackboard.Instance.gameMode == Blackboard.GameMode.None)
        {
            matchCoins = 0;
            facebookPrize = 0;
        }
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Friendly || Blackboard.Instance.gameMode == Blackboard.GameMode.Events || Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial)
		{	//Friendly, Events or Tutorial
			// UserLevel - 1 turns the 1-based level into a list index, so level 1 reads element 0.
			// With a base award of 200, a draw gives 100 coins and a share prize of 50. A loss
			// gives 0 coins and a share prize of 200 * 0.25 = 50.
			matchCoins = (int)(Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel - 1] * Prize);
			if (matchCoins != 0)
			{
				facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
			}
			else
			{
				facebookPrize = (int)(Constants.awardsFriendlyList[Blackboard.Instance.slot.UserLevel - 1] * 0.25f);
			}
		}
		 else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Survival)
		{	//Survival
			// The round counter was already incremented for a win above, so round is the pre-win
			// round. A first-round win (Round 1, round 0) pays 50, and a win that reaches Round 3
			// pays 50 + 25 * 2 = 100. After a loss, Round is 0 and round is -1, so the share prize
			// is RoundToInt(6.25) = 6.
			int round = Blackboard.Instance.slot.CurrentSurvival.Round - 1;
			matchCoins = Mathf.RoundToInt((50f + 25f * round) * Prize);
			if (matchCoins != 0)
			{
				facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
			}
			else
			{
				facebookPrize = Mathf.RoundToInt((50f + 25f * round) * 0.25f);
			}
			
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
		{	//league 
            // League and tournament awards are indexed directly by the selected league or
            // tournament, with no offset.
            matchCoins = (int)(Constants.awardsLeagueList[Blackboard.Instance.slot.SelectedLeague] * Prize);
			if (matchCoins != 0)
			{
				facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
			}
			else
			{
                facebookPrize = (int)(Constants.awardsLeagueList[Blackboard.Instance.slot.SelectedLeague] * 0.25f);
			}
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
		{	//tournament 
            matchCoins = (int)(Constants.awardsTournamentList[Blackboard.Instance.slot.SelectedTournament] * Prize);
			if (matchCoins != 0)
			{
				facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
			}
			else
			{
                facebookPrize = (int)(Constants.awardsTournamentList[Blackboard.Instance.slot.SelectedTournament] * 0.25f);
			}
		}
		else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
		{
			// After a promotion or relegation, the division reward is paid only while
			// LastMatchRewardReceived is false. The flag is set before the amount is computed, so
			// re-entering this window does not pay it again. Matches without a division change pay
			// the reward every time.
			if (DivisionManager.Instance.UserDidAscend || DivisionManager.Instance.UserDidDescend)
			{
				if (!DivisionManager.Instance.LastMatchRewardReceived)
				{
					DivisionManager.Instance.LastMatchRewardReceived = true;
					matchCoins = (int)(DivisionManager.Instance.GetMatchReward() * Prize);
					if (matchCoins != 0)
					{
						facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
					}
				}
			}
			else
			{
				matchCoins = (int)(DivisionManager.Instance.GetMatchReward() * Prize);
				if (matchCoins != 0)
				{
					facebookPrize = Mathf.FloorToInt(matchCoins * FacebookPercentatge);
				}
			}
		}

        // For an event win, this looks up the chapter reward whose level equals TimesWon + 1,
        // which is the victory that AddVictory records later in GoToNextLogic. If several entries
        // match, the last one is used. The reward widget is hidden when nothing matches or the
        // match was not an event win.
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Events && playerGoals > opponentGoals)
        {
            ChapterProgression chapterProgression = SagaEventsManager.Instance.CurrentChapterProgression;
            ChapterModel currentChapter = SagaEventsManager.Instance.CurrentChapter;

            RewardEditorModel model = null;
            for (int i = 0; i < currentChapter.rewards.Count; i++)
            {
                if (currentChapter.rewards[i].level == chapterProgression.TimesWon + 1)
                {
                    model = currentChapter.rewards[i];
                }
            }

            if (model != null)
            {
                RewardItem rewardComponent = eventRewardWidget.GetComponentInChildren<RewardItem>();
                if (rewardComponent != null)
                {
                    rewardComponent.setView(model, false);
                }
                eventRewardWidget.gameObject.SetActive(true);
            }
            else
            {
                eventRewardWidget.gameObject.SetActive(false);
            }
        }
        else
        {
            eventRewardWidget.gameObject.SetActive(false);
        }


		//Round particular counter manager
		matchCoins = Mathf.FloorToInt(matchCoins/5f) * 5;
		// Like matchCoins on the line above, the share prize is floored to a multiple of 5, so 137
		// becomes 135 and 6 becomes 5.
		facebookPrize = Mathf.FloorToInt(facebookPrize/5f) * 5;

		// N0 formatting with the culture from SpecificCulture prints group separators and no
		// decimals, for example 1,250 or 1.250 depending on the culture.
		matchReward.text = matchCoins.ToString("N0",CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));

        // The scan treats awardsGoalsList as ordered by its goals threshold. It stops at the first
        // entry whose threshold is above playerGoals and steps back one, or stops at the last
        // entry. With thresholds 1, 3 and 5, four goals stop at index 2 and step back to the
        // 3-goal entry, and seven goals end on the last entry.
        int goalIndex = 0;
        bool goalPrizeFound = false;
        // With no goals scored, goalsCoins stays 0 and the goal counter and reward texts are not
        // set here.
        if (playerGoals > 0)
        {
            while (!goalPrizeFound)
            {
                var goalInformation = Constants.awardsGoalsList[goalIndex];
                if(playerGoals < goalInformation["goals"])
                {
                    goalPrizeFound = true;
                    goalIndex--;
                    break;
                }
                else if(goalIndex == Constants.awardsGoalsList.Count - 1)
                {
                    goalPrizeFound = true;
                    break;
                }

                goalIndex += 1;
            }

            var achievedGoalInformation = Constants.awardsGoalsList[goalIndex];
            goalsCounter.text = "+" + achievedGoalInformation["goals"] + " " + Localization.Get("GOALS") + "!";
            goalsReward.text = achievedGoalInformation["coins"].ToString("N0", CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
            goalsCoins = achievedGoalInformation["coins"];
        }

        // For example, 135 match coins plus 50 goal coins give 185, shown and granted as 370 when
        // DoubleCoins is set.
        totalCoins = matchCoins + goalsCoins;

        if (Blackboard.Instance.slot.DoubleCoins)
            totalCoins = totalCoins * 2;

        totalReward.text = totalCoins.ToString("N0", CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));

        ManageDoubleCoinsButton();
        ManageTheRewardObtained();
    }

    void OnEnable()
    {
		// Both share widgets start hidden; EveryplaySetScreenshot later shows one of them when the
		// thumbnail arrives.
		everyplayOnWdiget.SetActive(false);
		everyplayOffWidget.SetActive(false);
    }
	
	void OnDisable()
    {
		// Clears only this image's reference to the thumbnail; WindowHidden asks the engagement
		// manager to destroy the texture itself.
		everyplayThumbnail.texture = null;
    }

    void OnDestroy()
	{
		if (SingletonEngagementManager.IsInstanceValid)
		{
			SingletonEngagementManager.Instance.OnEveryplayVideoUpLoaded -= EveryplayVideoSuccessfullyLoaded;
			SingletonEngagementManager.Instance.OnEveryplayVideoUpLoadError -= EveryplayVideoNotLoaded;
			SingletonEngagementManager.Instance.OnEveryplayThumbnailLoaded -= EveryplaySetScreenshot;
		}

		if (SingletonInAppManager.IsInstanceValid)
		{
			SingletonInAppManager.Instance.OnDoubleCoinsBought -= OnDoubleCoinsBought;
		}
    }

    /// <summary>
    /// Marks a finished league or tournament as having an unclaimed prize. GoToNextLogic calls this
    /// before it asks for the next match in those modes.
    /// </summary>
    public void ViewWillAppear()
    {
        if (LeagueEnded())
        {
            Blackboard.Instance.slot.LeagueEndedAndPrizeNotReceived = true;
        }
        if (TournamentEnded())
        {
            Blackboard.Instance.slot.TournamentEndedAndPrizeNotReceived = true;
        }
    }

    private bool LeagueEnded()
    {
        // The league counts as ended once it is active and its current stage index has reached the
        // number of stages.
        return Blackboard.Instance.slot.CurrentLeague.Active &&
               Blackboard.Instance.slot.CurrentLeague.CurrentStage == Blackboard.Instance.slot.CurrentLeague.Stages.Count;
    }

    private bool TournamentEnded()
    {
        return Blackboard.Instance.slot.CurrentTournament.Active &&
               Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended;
    }

    void ShowDoubleCoinsPrize()
    {
        buttonX2price.text = SingletonInAppManager.Instance.GetIAPInfo(IAPType.DoubleCoin).Price;
    }
 
	/// <summary>
	/// If a recorded video can be shared, it is shared with the user level and both scores and a
	/// share analytics event is sent. Otherwise the last recording is shown instead.
	/// </summary>
	public void ManageEveryplay()
	{
		if (SingletonEngagementManager.Instance.CanShareEveryplayVideo())
		{
			SingletonEngagementManager.Instance.EveryplayShareVideo(Blackboard.Instance.slot.UserLevel, Blackboard.Instance.userScore, Blackboard.Instance.cpuScore);
           SingletonAnalyticsManager.Instance.GoogleAnalyticsSendFacebookShareInteractionEvent();
        }
		else
		{
			SingletonEngagementManager.Instance.EveryplayShowLastRecording();
		}
	}

	public void EveryplayVideoSuccessfullyLoaded()
	{
		// A successful upload hands the reward to the engagement manager; this window adds no
		// coins itself.
		SingletonEngagementManager.Instance.RewardTheUser(true);
	}

	public void EveryplayVideoNotLoaded()
	{
        Debug.Log("[SCOREPANEL] - Everyplay video not loaded.");
	}

	/// <summary>
	/// Runs when the thumbnail has loaded. It shows the on widget and the thumbnail if the user has
	/// Everyplay enabled, and the off widget otherwise. The reward label reads "+ 0" when the
	/// engagement manager reports no reward available.
	/// </summary>
	void EveryplaySetScreenshot()
	{
		DebugTools.Debugger.LogInfo("Setting the Everyplay thumbnail...");

		if (Blackboard.Instance.user.EveryplayEnabled)
		{
			DebugTools.Debugger.LogInfo("Everyplay is enabled...");
			everyplayOnWdiget.SetActive(true);

        if (everyplayOffWidget.activeSelf)
        {
            everyplayOffWidget.gameObject.SetActive(false);
        }

        if (!SingletonEngagementManager.Instance.IsRewardAvailable())
			{
				everyplayReward.text = "+ 0";
			}

			if (SingletonEngagementManager.Instance.videoThumbnail != null)
			{
				DebugTools.Debugger.LogInfo("Thumbnail is not null.");
				everyplayThumbnail.texture = SingletonEngagementManager.Instance.videoThumbnail;
			}
			else
			{
				DebugTools.Debugger.LogInfo("Thumbnail is null.");
			}
		}
		else
		{
			everyplayOnWdiget.SetActive(false);
			everyplayOffWidget.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Grants totalCoins once, from Start. Wins and draws also log a resource event. A loss that
    /// still earned goal coins is granted the coins but logs no event. For event wins,
    /// rewards[TimesWon] is the next reward, because AddVictory has not yet run.
    /// </summary>
    void ManageTheRewardObtained()
    {
        if (totalCoins > 0)
        {
            SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, totalCoins, CurrencyContext.NoIAP);

            if (playerGoals > opponentGoals)
            {
                SingletonAnalyticsManager.Instance.ResourceWinMatch(SingletonAnalyticsManager.resourceCurrency.mainCurrency, totalCoins, Blackboard.Instance.gameMode.ToString());

                if (Blackboard.Instance.gameMode == Blackboard.GameMode.Events)
                {
                    var victoryCount = SagaEventsManager.Instance.CurrentChapterProgression.TimesWon;
                    int victoryRewardCount = SagaEventsManager.Instance.CurrentChapter.rewards.Count;
                    if (victoryCount < victoryRewardCount)
                    {
                        var reward = SagaEventsManager.Instance.CurrentChapter.rewards[victoryCount];
                        SingletonAnalyticsManager.Instance.ResourceWinRewardedMatch(reward.Currency, reward.amount, reward.AdminID);
                    }
                }

            }

            if (playerGoals == opponentGoals)
            {
                SingletonAnalyticsManager.Instance.ResourceTieMatch(SingletonAnalyticsManager.resourceCurrency.mainCurrency, totalCoins, Blackboard.Instance.gameMode.ToString());
            }
        }
        
        ManageDoubleCoinsButton();
    }

	/// <summary>
	/// Returns early when the opponent team has no ID; otherwise it counts the completed challenges
	/// stored under that ID in the slot's challenge dictionary.
	/// </summary>
	public void UpdateLabelChallengeAndMedal()
	{
		string teamId = Blackboard.Instance.OpponentTeam.ID;
        
		if (string.IsNullOrEmpty(teamId))
		{
			return;
		}
		int counter = 0;
		foreach (Challenge item in Blackboard.Instance.slot.Challenges[Blackboard.Instance.OpponentTeam.ID])
		{
			//If all goals are set to completed, it counts... if not, it doesn't count.
			if (item.Completed)
				counter++;
		}
	}

	#region BONUS DOUBLE COINS

    /// <summary>
    /// The share button is hidden straight away. A logged-in user posts immediately. Otherwise
    /// publish permission is requested and AuthCallback continues the flow, restoring the button on
    /// failure.
    /// </summary>
    public void ShareByFacebook()
    {
        facebook.SetActive(false);
        Debug.Log("FB: ShareByFacebook in ScorePanel...");
        Singleton<SoundManager>.Instance.playSfx("FX_Menu_Button");

        if (FB.IsLoggedIn)
        {
             Debug.Log("FB SHARE BY: Posting in ScorePanel...");
            postLinkToFacebook();
        }
        else
        {
			FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, AuthCallback);
		}
	}

	/// <summary>
	/// Starts the double-coins purchase; the coins are added in OnDoubleCoinsBought, which runs
	/// when the in-app manager raises OnDoubleCoinsBought.
	/// </summary>
	public void X2Button()
	{
		SingletonInAppManager.Instance.Purchase(IAPType.DoubleCoin);
	}

    /// <summary>
    /// A cancelled login or one with an error brings the share button back. Otherwise
    /// FacebookHelper.FBLogged runs as a coroutine with the post action and the same fallback.
    /// </summary>
    private void AuthCallback(ILoginResult result)
    {
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			notLoggedInAction();
		}
		else
		{
			StartCoroutine(FacebookHelper.FBLogged(postLinkToFacebook, notLoggedInAction));
		}
    }

	private void ShareCallback(IShareResult response)
    {
        Debug.Log("ShareByFacebook" + response.RawResult);
        if (response.Error == null && !response.RawResult.Contains("cancelled"))
        {
        }
    }

    /// <summary>
    /// Adds totalCoins a second time, so together with the grant from Start the player ends up with
    /// twice the total. The label is updated to match, and the badge and button then follow the
    /// slot's DoubleCoins flag.
    /// </summary>
    void OnDoubleCoinsBought()
	{
		SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, totalCoins, CurrencyContext.NoIAP);
		totalReward.text = (totalCoins * 2).ToString("N0", CultureInfo.CreateSpecificCulture(Blackboard.Instance.SpecificCulture()));
		ManageDoubleCoinsButton();

		SingletonAnalyticsManager.Instance.GoogleAnalyticsSendDoubleCoinsConversionEvent();
	}

    /// <summary>
    /// Logs both share analytics events before capturing, then continues in the TakeScreenshot
    /// coroutine.
    /// </summary>
    private void postLinkToFacebook()
    {
        SingletonAnalyticsManager.Instance.DesignFacebookShare("Score");
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendFacebookShareInteractionEvent();

        Debug.Log("[FB] - STARTING COROUTINE...");
        StartCoroutine(TakeScreenshot());
    }

    private void notLoggedInAction()
    {
        facebook.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies a fully rendered frame. It then reads
    /// the whole screen into an RGB24 texture, encodes it as PNG and destroys the texture. The
    /// bytes and message go into a form, and the share prize is reset.
    /// </summary>
    IEnumerator TakeScreenshot()
    {
		Debug.Log("[FB] - WAITING TO THE END OF FRAME...");
		yield return new WaitForEndOfFrame();

        Debug.Log("[FB] - TAKING CAPTURE...");
		int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        WWWForm wwwForm = new WWWForm();
        wwwForm.AddBinaryData("image", screenshot, "headSoccer.png");
		facebookText = "";
        wwwForm.AddField("message", facebookText);

		facebookPrize = 0;

        Debug.Log("[FB] - POSTING IN FACEBOOK...");

		facebook.SetActive(false);
    }

	/// <summary>
	/// The badge shows, and the buy button is disabled, exactly while the slot's DoubleCoins flag
	/// is set. Only the button is null-checked, so X2Badge must be assigned.
	/// </summary>
	void ManageDoubleCoinsButton()
	{
		X2Badge.SetActive(Blackboard.Instance.slot.DoubleCoins);

		if (buttonX2 != null)
		{
			buttonX2.interactable = !Blackboard.Instance.slot.DoubleCoins;
		}
	}
	#endregion

	/// <summary>
	/// Anchors for the coin particle flights. matchCoinsAnimated keeps the match coin animation to
	/// one play per window instance.
	/// </summary>
	public RectTransform coinMatchOrigin;
	public RectTransform coin2xVideoOrigin;
	public RectTransform coinParticleEnd;
	private bool matchCoinsAnimated;

	/// <summary>
	/// Rewarded-video success callback: it adds totalCoins once more, flies coins from the video
	/// button to the counter and hides the video button.
	/// </summary>
	private void VideoWatched()
	{
		SingletonCurrencyManager.Instance.ModifyCurrency(CurrencyAction.Add, Currency.Money, totalCoins, CurrencyContext.NoIAP);
		Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle(),
														coin2xVideoOrigin,
														coinParticleEnd);
		X2RewardVideoWatched();

		SingletonAnalyticsManager.Instance.GoogleAnalyticsSendDoubleMatchRewardConversionEvent();
	}

    private void VideoNotWatched()
    {
        Debugger.LogInfo("Video not watched.");
    }

    #region NEW_NAVIGATION_SYSTEM
    /// <summary>
    /// Progression runs before navigation so that new matches, league or tournament end flags and
    /// event victories are recorded before the window changes.
    /// </summary>
    public void GoToNext()
	{
		GoToNextLogic();
		GoToNextNavigation();
	}

    /// <summary>
    /// Tutorial navigates to Main here, while GoToNextNavigation does nothing for Tutorial. A
    /// Survival win stores the final score on the current match and requests the next one; a draw
    /// or loss only switches to menu music.
    /// </summary>
    public void GoToNextLogic()
    {
        switch (Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Friendly:
                break;
            case Blackboard.GameMode.Tutorial:
                WindowManager.Instance.NavigateTo(WindowId.Main);
                break;
            case Blackboard.GameMode.Survival:
                if (Blackboard.Instance.userScore > Blackboard.Instance.cpuScore)
                {
                    Blackboard.Instance.slot.CurrentSurvivalMatch.ScoreLocal = (int)Blackboard.Instance.userScore;
                    Blackboard.Instance.slot.CurrentSurvivalMatch.ScoreVisitor = (int)Blackboard.Instance.cpuScore;
                    Blackboard.Instance.competitionManager.GetNewSurvivalMatch();
                }
                else
                {
                    Singleton<SoundManager>.Instance.playMusic("Music_Menu");
                }
                break;
            case Blackboard.GameMode.League:
                ViewWillAppear();
                if (Blackboard.Instance.slot.CurrentLeague != null &&
                    Blackboard.Instance.slot.CurrentLeague.CurrentStage < Blackboard.Instance.slot.CurrentLeague.Stages.Count)
                {
                    Blackboard.Instance.competitionManager.GetNewLeagueMatch(Blackboard.Instance.slot.CurrentLeague);
                }
                break;
            case Blackboard.GameMode.Tournament:
                ViewWillAppear();
                // An ended tournament gets no new match; leaving the method here skips the request
                // below.
                if (Blackboard.Instance.slot.CurrentTournament != null &&
                    Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
                    return;
                if (Blackboard.Instance.slot.CurrentTournament != null)
                {
                    Debug.Log("Picking a new Tournament match in phase: " + Blackboard.Instance.slot.CurrentTournament.CurrentPhase);
                    Blackboard.Instance.competitionManager.GetNewTournamentMatch(); 
                }
                break;
            case Blackboard.GameMode.None:
                break;
            case Blackboard.GameMode.TeamChallenge:
                WindowManager.Instance.NavigateTo(WindowId.PrizeTeamChallenge);
                break;
            case Blackboard.GameMode.Division:
                DivisionManager.Instance.CheckDivisionChange();
                break;
            case Blackboard.GameMode.Events:
                if (playerGoals > opponentGoals)
                {
                    SagaEventsManager.Instance.AddVictory();
                }
                break;
        }
    }

    public void GoToNextNavigation()
    {
        switch (Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Friendly:
                WindowManager.Instance.NavigateTo(WindowId.MatchPlayers);
                break;
            case Blackboard.GameMode.Survival:
                NextFromSurvival();
                break;
            case Blackboard.GameMode.Tutorial:
                break;
            case Blackboard.GameMode.League:
                WindowManager.Instance.NavigateTo(WindowId.LeagueTable);
                break;
            case Blackboard.GameMode.Tournament:
                // The first branch covers a finished tournament, or a group stage that reached
                // stage 3 with the player out. Non-Simple tournaments that ended without the user
                // passing the groups go to TournamentPreviousLeague. Every other case in this
                // branch goes to the tournament table.
                if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended ||
                   (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.GroupStage
                    && Blackboard.Instance.slot.CurrentTournament.Groups[0].CurrentStage == 3
                    && !Blackboard.Instance.slot.CurrentTournament.PlayerTeamStillContinueInTournamentAfterGroupPhase()))
                {
                    if (Blackboard.Instance.slot.CurrentTournament.Type != TournamentType.Simple
                        && Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended
                        && !Blackboard.Instance.slot.CurrentTournament.TheUserGotThroughTheGroupStage())
                    {
                        WindowManager.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
                        return;
                    }
                    WindowManager.Instance.NavigateTo(WindowId.TournamentTable);
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.RoundOf16
                    && Blackboard.Instance.slot.CurrentTournament.Teams.Count == 32
                    && Blackboard.Instance.slot.CurrentTournament.Groups[0].CurrentStage == 3)
                {
                    WindowManager.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
                    return;
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.GroupStage)
                {
                    WindowManager.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
                    return;
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal
                    && Blackboard.Instance.slot.CurrentTournament.Type != TournamentType.Complete)
                {
                    WindowManager.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
                    return;
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal
                    && Blackboard.Instance.slot.CurrentTournament.Type == TournamentType.Complete)
                {
                    WindowManager.Instance.NavigateTo(WindowId.TournamentTable);
                    return;
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.SemiFinal ||
                         Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Final)
                {
                    WindowManager.Instance.NavigateTo(WindowId.TournamentTable);
                }
                else if (Blackboard.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
                {
                    WindowManager.Instance.NavigateTo(WindowId.Prize);
                }

                break;
            case Blackboard.GameMode.TeamChallenge:
                WindowManager.Instance.NavigateTo(WindowId.Prize);
                break;
            case Blackboard.GameMode.Division:
                WindowManager.Instance.NavigateTo(WindowId.DivisionLobby);
                break;
            case Blackboard.GameMode.Events:
                WindowManager.Instance.NavigateTo(WindowId.EventLobby);
                break;
        }
    }

    /// <summary>
    /// A strict win goes on to MatchPlayers for the next round; a draw or loss returns to Main,
    /// matching the round reset in Start.
    /// </summary>
    private static void NextFromSurvival()
    {
        if (Blackboard.Instance.userScore > Blackboard.Instance.cpuScore)
        {
            WindowManager.Instance.NavigateTo(WindowId.MatchPlayers);
        }
        else
        {
            WindowManager.Instance.NavigateTo(WindowId.Main);
        }
    }
    #endregion

	/// <summary>
	/// Shows the double-by-video offer only when coins were earned. RemoveLockAfterDelay calls this
	/// after the coin animation.
	/// </summary>
	public void ManageX2VideoButton()
	{
		if (totalCoins > 0 && !x2Video.activeSelf)
        {
            x2Video.SetActive(true);
        }
	}

	private void X2RewardVideoWatched()
	{
		x2Video.SetActive(false);
	}

	/// <summary>
	/// Requests a video in the Score zone. VideoWatched pays and hides the button; VideoNotWatched
	/// only logs.
	/// </summary>
	public void X2CashWithVideo()
	{

		SingletonVideoAdsManager.Instance.ShowVideo(VideoRequestZone.Score, VideoWatched, VideoNotWatched);
	}

	/// <summary>
	/// Hides the video offer before every show so that it can only reappear after the coin
	/// animation.
	/// </summary>
	protected override void WindowPreShow(Window window, bool forward)
	{
		x2Video.SetActive(false);
	}

	/// <summary>
	/// The coin animation takes priority. When it plays, the challenges popup waits for
	/// RemoveLockAfterDelay. Otherwise the popup opens at once, and in that case the video offer is
	/// not shown from here.
	/// </summary>
	protected override void WindowShown(Window window)
	{
		if (MustShowCoinsAnimation())
		{
			ShowCoinsAnimationMatch();
		}
		else if (Blackboard.Instance.MustShowChallengesPopup)
		{
			ShowChallenges();
		}
	}

	/// <summary>
	/// The flag is cleared first so the popup opens only once. If a challenge reward is pending, a
	/// reward popup with that amount follows, and the amount is zeroed so it is not shown again.
	/// </summary>
	private void ShowChallenges()
	{
		Blackboard.Instance.MustShowChallengesPopup = false;
		WindowManager.Instance.NavigateTo(WindowId.ChallengePopup);
		if (Blackboard.Instance.MustShowChallengesReward != 0)
		{
			WindowViewConfiguration viewData = new WindowViewConfiguration(new List<object>()
				{
					"CONGRATULATIONS!",
					Localization.Get("CHALLENGES_COMPLETED"),
					Blackboard.Instance.MustShowChallengesReward.ToString(), "Sprites/Coins3",
					"Sounds/FX_Menu_Button_Coins",
					false
				});
			WindowManager.Instance.NavigateTo(WindowId.DefaultRewardPopup, viewData);
			Blackboard.Instance.MustShowChallengesReward = 0;
		}
	}

	/// <summary>
	/// Plays only once, only when the total is nonzero and only when no popup is currently open.
	/// </summary>
	private bool MustShowCoinsAnimation()
	{
		return (!matchCoinsAnimated
				&& totalCoins != 0
				&& WindowManager.Instance.CurrentPopup == null);
	}

	/// <summary>
	/// Input stays locked while the coins fly. The lock is released two seconds later by
	/// RemoveLockAfterDelay, which must run or input stays locked under WindowManagerAnimating.
	/// </summary>
	private void ShowCoinsAnimationMatch()
	{
		Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.WindowManagerAnimating);
		Singleton<ParticleManager>.Instance.SpawnParticle(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetCoinDirectionalParticle(),
														coinMatchOrigin,
														coinParticleEnd);
		matchCoinsAnimated = true;
		StartCoroutine(RemoveLockAfterDelay(2f));
	}

	/// <summary>
	/// After the delay it unlocks input, opens any pending challenges popup and then offers the
	/// double-by-video button.
	/// </summary>
	private IEnumerator RemoveLockAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.WindowManagerAnimating);
		if (Blackboard.Instance.MustShowChallengesPopup)
		{
			ShowChallenges();
		}

		ManageX2VideoButton();
	}

	protected override void WindowHidden(Window window)
	{
		// Asks the engagement manager to destroy the thumbnail if it still exists during teardown.
		if(SingletonEngagementManager.IsInstanceValid) SingletonEngagementManager.Instance.DestroyEveryplayThumbnail();

	}
}
