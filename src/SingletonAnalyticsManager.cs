using System;
using System.Linq;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using com.adjust.sdk;
using UnityEngine;

/// <summary>
/// Persistent singleton to manage the analytics for the app.
/// </summary>
public class SingletonAnalyticsManager : ElmeNex.Core.Utils.PersistentSingleton<SingletonAnalyticsManager>
{
    #region Fields

    #region Internals

	/// <summary>
	/// Two A/B group labels; InitAnalytics itself stores and compares the group as an int on
	/// Blackboard.Instance.user, not as this enum.
	/// </summary>
	public enum TestABMode
	{
		A,
		B
	}

	/// <summary>
	/// Outcome passed to DesignDivisionEnd, where only Ascent and Descent produce an event and
	/// ReachTop sends nothing.
	/// </summary>
	public enum DivisionResult
	{
		Ascent,
		Descent,
		ReachTop
	}
    #endregion

    #region Constants

	/// <summary>
	/// Labels that GetCurrentGameMode returns for each Blackboard.GameMode it knows.
	/// </summary>
	public const string kFriendlyMode = "Amistoso";
	public const string kLeagueMode = "Liga";
	public const string kCupMode = "Copa";
	public const string kSurvivalMode = "Desafio";
	public const string kTeamChallengeMode = "Editor";
	public const string kDivisionsMode = "Divisiones";

	public const string kInteractionPlay = "Jugar";
	public const string kInteractionCategory = "Interaccion";
    public const string kConversionCategory = "Conversion";

    public const string kScorePanelLevelUpAction = "Compra_Doble_Billetes";
	public const string kShopBuyGoldAction = "Compra_Oro";
	public const string kShopWatchAdAction = "Ver_Anuncio";
	public const string kShopBuyNoAds = "Compra App sin anuncios";

	public const string kCategoryScreen = "Pantalla";
	public const string kEventOpenScreen = "openScreen";

	/// <summary>
	/// Outcome of a store purchase; DesignIAP appends its enum name as the last id segment, e.g.
	/// ':Cancel'.
	/// </summary>
	public enum PurchaseResult
	{
		OK,
		Cancel,
		Error,
		Restore
	}

	/// <summary>
	/// Currency names sent to GameAnalytics resource events through ToString(), so renaming a
	/// member changes the reported currency string. ResourceWinRewardedMatch maps the game's own
	/// Currency values onto these.
	/// </summary>
	public enum resourceCurrency
	{
		mainCurrency,
		premiumCurrency,
		Skills,
		PowerUp,
		PlayerEditor
	}

    /// <summary>
    /// Appended by enum name as the last segment of the Unlock:Cup and Unlock:League design events,
    /// e.g. ':Play'.
    /// </summary>
    public enum UnlockMode
    {
        Purchase,
        Play
    }

    #region Screens

	public const string kScreenSplash = "Splash";
	public const string kScreenDailyReward = "Recompensa_Diaria";
	public const string kScreenMain = "Inicio";
	public const string kScreenSettings = "Ajustes";
	public const string kScreenFacebookCloud = "Cloud_Conectar_con_Facebook";
	public const string kScreenMoreApps = "Otras_Apps_BRIBERIX";
	public const string kScreenTeams = "Equipos";
	public const string kScreenTutorial = "Ayuda";

    // Shop
	public const string kScreenShop = "Tienda";

	// Inventory
	public const string kScreenPlayerResume = "Mejorar_Jugador_Seleccionar";
	public const string kScreenInventory = "Mejorar_Jugador_Habilidades";
	public const string kScreenPlayers = "Jugadores";
	public const string kScreenSkills = "Habilidades";

    // HeadSoccerMatch
	public const string kScreenMatch = "Partido";
	public const string kScreenScore = "Resultado";

    // Completar Retos
	public const string kScreenChallenges = "Retos";
	public const string kScreenSelection = "Selección";
	public const string kScreenTeam = "Equipo";
	public const string kScreenPowerUps = "Power Ups";
	public const string kScreenPreMatch = "Previa";
	public const string kScreenTryAgain = "Revancha";

	public const string kScreenClasification = "Clasificación";
	public const string kScreenSummary = "Resumen_Grupo_Jornada";

	public const string kScreenPlayerSelection = "Seleccionar_Jugador";
	public const string kScreenDivisionChange = "Cambio";
	public const string kScreenEditor = "Editor";
	public const string kScreenDivisionLobby = "Home";
	public const string kScreenGatcha = "Recompensas";
    #endregion

#region Conversion Events

    // Ventana idicando que se ha completado el nivel y se quiere ofrece la doble paga.
    public const string kConversonNoAds = "Comprar_App_Sin_Anuncios";
    public const string kConversionDoublePrize = "Doblar_Billetes";
    public const string kConversionDoubleCoins = "Doblar_Billetes_para_siempre";
    public const string kConversionVideoReward = "Gratis 150";
    public const string kConversionBuyHardCoin = "Comprar_Oro";
    public const string kConversionBuySoftCoin = "Comprar_Billetes";

#endregion

#region Interaction Events

	public const string kInteractionShopAccess = "Acceso_Tienda";
	public const string kInteractionShopNavigationSoftCoin = "Billetes";
	public const string kInteractionShopNavigationHardCoin = "Oro";
    public const string kInteractionShopNavigationFree = "Gratis";
	public const string kInteractionShopRate = "Valorar_App";
	public const string kInteractionShopLike = "Like_Facebook";
	public const string kInteractionShopVideo = "Ver_Anuncio";
	public const string kInteractionFacebook = "Conectar_Facebook";
	public const string kInteractionFacebookShare = "Compartir_Facebook";
	public const string kInteractionPowerUp = "Power_Up";
#endregion

#endregion

#endregion

#region Properties
    /// <summary>
    /// Backing field of the GoogleAnalytics property; being public, Unity can also assign it in the
    /// Inspector.
    /// </summary>
    public GoogleAnalyticsV4 googleAnalytics;
	/// <summary>
	/// String form of the stored A/B group. InitAnalytics sets it only when the user already had a
	/// group other than -1 and no server value was pushed, so in the other paths it stays null.
	/// </summary>
	public string userTestABMode = null;

	/// <summary>
	/// Guards InitAnalytics so the event handlers are subscribed once; without it every extra call
	/// would add another subscription and send each event again.
	/// </summary>
	private bool initialized = false;
	/// <summary>
	/// Set together with initialized at the end of InitAnalytics; public so other code can tell
	/// whether tracking has been set up.
	/// </summary>
	public bool analyticsStarted = false;
	/// <summary>
	/// Tournament phase captured by ProgressionStartMatch. ProgressionEndNonFriendlyMatch and
	/// DesignEndGame read it for tournament matches instead of reading CurrentPhase again. It holds
	/// the default Phase value until the first tournament match starts.
	/// </summary>
	private Phase lastPhase;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SingletonAnalyticsManager"/> class.
    /// </summary>
    protected SingletonAnalyticsManager()
    {
    }
    #endregion
    /// <summary>
    /// Maps Blackboard.Instance.gameMode to its label constant, e.g. Tournament gives kCupMode.
    /// Modes without a case, such as Events, fall to default and yield an empty string.
    /// </summary>
    private string GetCurrentGameMode
	{
		get
		{
			// Starts as string.Empty so an unmapped mode returns an empty string, never null.
			var gameMode = string.Empty;

			switch (Blackboard.Instance.gameMode)
			{
				case Blackboard.GameMode.Friendly:
					gameMode = kFriendlyMode;
					break;
				case Blackboard.GameMode.League:
					gameMode = kLeagueMode;
					break;
				case Blackboard.GameMode.Tournament:
					gameMode = kCupMode;
					break;
				case Blackboard.GameMode.Survival:
					gameMode = kSurvivalMode;
					break;
				case Blackboard.GameMode.TeamChallenge:
					gameMode = kTeamChallengeMode;
					break;
				case Blackboard.GameMode.Division:
					gameMode = kDivisionsMode;
					break;
				default:
					break;
			}
			return gameMode;
		}
	}

	/// <summary>
	/// Inits all the Analytics Providers needed.
	/// </summary>
	public void InitAnalytics()
	{
		// Any call after the first returns here, so the subscriptions below are added only once
		// per instance.
		if (initialized) {
			return;
		}

		// We check the ab tests 
		if (Blackboard.Instance.config.serverDataSave != null && Blackboard.Instance.config.serverDataSave.testModePushed != null && !Blackboard.Instance.config.serverDataSave.testModePushed.Equals (string.Empty)) {
			
			// A non-empty testModePushed from the server config overrides whatever group the user
			// had. int.Parse throws FormatException on a non-numeric string, which ends
			// InitAnalytics before anything is subscribed and before initialized is set.
			Blackboard.Instance.user.TestABMode = int.Parse (Blackboard.Instance.config.serverDataSave.testModePushed);

		} else {

			// -1 marks a user with no group yet; such a user is put in group 0.
			if (Blackboard.Instance.user.TestABMode == -1)
			{
				// Seeds Unity's global random generator from the clock; the cast keeps only the
				// low 32 bits of the 64-bit tick count.
				UnityEngine.Random.seed = (Int32)DateTime.Now.Ticks;
				Blackboard.Instance.user.TestABMode = 0;
			}
			else
			{
                // A user who already has a group keeps it, and its string form is kept in
                // userTestABMode.
                userTestABMode = Blackboard.Instance.user.TestABMode.ToString();
			}
		}

		GoogleAnalyticsInit();

		// We need to listen when a new window is shown.
		WindowManager.Instance.OnWindowShown += DesignAndProgressionNavigationWindow;
		// The pre-show and pre-hide handlers take (Window, bool), while the OnWindowShown handler
		// above takes only the Window, so each must keep the signature its event expects.
		WindowManager.Instance.OnWindowPreShow += GoogleAnalyticsSendInteractionEvent;
		WindowManager.Instance.OnWindowPreShow += GoogleAnalyticsSendMainScreenEvent;
		WindowManager.Instance.OnWindowPreShow += GoogleAnalyticsSendSectionScreenEvent;
		WindowManager.Instance.OnWindowPreHide += GoogleAnalyticsSendMainScreenHideEvent;

		// A successful interstitial cache becomes a FullscreenCached event, and both OnLeftApp and
		// OnDismissed route to OnInterstitialShown. If both fire for one ad, it is counted twice.
		AdsManager.Instance.CacheSucceeded += OnInterstitialCached;
		AdsManager.Instance.OnLeftApp += OnInterstitialShown;
		AdsManager.Instance.OnDismissed += OnInterstitialShown;

		// Both flags are set last, so if a step above throws, the next call runs the whole setup
		// again.
		initialized = true;
		analyticsStarted = true;
	}

	#region GoogleAnalytics Methods
	
	/// <summary>
	/// Wraps the public googleAnalytics field; the property and the field always refer to the same
	/// instance.
	/// </summary>
	public GoogleAnalyticsV4 GoogleAnalytics { 
		get { return googleAnalytics; }
		set { googleAnalytics = value; }
	}
	
	/// <summary>
	/// Mains the screen event.
	/// </summary>
	/// <param name="window">Window.</param>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	public void GoogleAnalyticsSendMainScreenEvent(Window window, bool forward)
	{
	}

	private void GoogleAnalyticsSendMainScreenHideEvent(Window window, bool forward)
	{
	}

	private void GoogleAnalyticsSendSectionScreenEvent(Window window, bool forward)
	{
	}

	/// <summary>
	/// Googles the analytics send navigation event.
	/// </summary>
	/// <param name="window">Window.</param>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	private void GoogleAnalyticsSendInteractionEvent(Window window, bool forward)
	{
	}

	public void GoogleAnalyticsSendShopAccessInteractionEvent()
	{
	}

	public void GoogleAnalyticsSendShopTabChangeInteractionEvent(string tab)
	{
	}

	public void GoogleAnalyticsSendShopRateInteractionEvent()
	{
	}

	public void GoogleAnalyticsSendShopLikeInteractionEvent()
	{
	}

	public void GoogleAnalyticsSendShopVideoInteractionEvent()
	{
	}

	public void GoogleAnalyticsSendFacebookCloudInteractionEvent()
	{
	}

	public void GoogleAnalyticsSendPowerUpInteractionEvent()
	{
	}

    public void GoogleAnalyticsSendFacebookShareInteractionEvent()
    {
    }

    public void GoogleAnalyticsSendDoubleDailyRewardConversionEvent()
    {
    }

    public void GoogleAnalyticsSendDoubleMatchRewardConversionEvent()
    {
    }

    public void GoogleAnalyticsSendDoubleCoinsConversionEvent()
    {
    }

    public void GoogleAnalyticsSendNoAdsConversionEvent()
    {
    }

    public void GoogleAnalyticsSendPurchaseConversionEventWithCurrency(IAPCurrency iap)
    {
    }

    public void GoogleAnalyticsSendVideoRewardConversionEvent()
    {
    }

	public void GoogleAnalyticsInit()
	{
    }

    public void GoogleAnalyticsSendDoubleMoney()
    {
    }

    public void GoogleAnalyticsBuyGold(int amount)
    {
    }

    public void GoogleAnalyticsBuyGold(string amount)
    {
    }

    public void GoogleAnalyticsWatchAd()
    {
    }

    public void GoogleAnalyticsSendGameModeInteraction(string gameMode)
    {
    }
 	#endregion

    /// <summary>
    /// Parameterless adapter that lets AdsManager's OnLeftApp and OnDismissed events report a
    /// watched fullscreen ad.
    /// </summary>
    private void OnInterstitialShown()
    {
        DesignAdFullscreenWatched();
    }

    /// <summary>
    /// Parameterless adapter for AdsManager.CacheSucceeded.
    /// </summary>
    private void OnInterstitialCached()
    {
        DesignAdFullscreenCached();
    }

	#region Methods

	#region GameAnalytics Methods

    // PROGRESSION:
    // Match / League / Tournament / Shop / Inventory / Settings / Challenge / FacebookSharing

    // GAME START

    // Start inning.
    public void ProgressionStartMatch()
    {
        // Builds a Start progression event whose tiers depend on the mode. For example, League
        // with SelectedLeague 3 and CurrentStage 7 sends '03', 'League_07', 'Level_<UserLevel>'.
        // Friendly and Survival send only two tiers.
        switch(Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Friendly:
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Friendly", PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.League:
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, Blackboard.Instance.slot.SelectedLeague.ToString("00"), "League_" + Blackboard.Instance.slot.CurrentLeague.CurrentStage.ToString("00"), PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.Tournament:
                // Saves the phase before sending, because the end-of-match methods report
                // lastPhase rather than CurrentPhase. The phase appears through its ToString(), as
                // 'Tournament_' + phase.
                lastPhase = Blackboard.Instance.slot.CurrentTournament.CurrentPhase;
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Tournament_" + Blackboard.Instance.slot.SelectedTournament.ToString("00"), "Tournament_" + lastPhase, PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.Survival:
				// The round is zero-padded to three digits, e.g. round 5 gives 'Survival_005'; the
				// user level is the second tier.
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Survival_" + Blackboard.Instance.slot.CurrentSurvival.Round.ToString("000"), PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.TeamChallenge:
				// ChallengeMatchesPlayed is appended unpadded, e.g. 4 gives 'TeamChallenge_4'.
				GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "TeamChallenge", "TeamChallenge_"+Blackboard.Instance.slot.ChallengeMatchesPlayed, PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.Division:
                // The first tier counts all division matches played, and the second is the current
                // division's ID; DesignEndGame builds the same two strings for Division.
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Division_" + DivisionManager.Instance.TotalMatchesPlayed.ToString(), "Division_" + DivisionManager.Instance.CurrentDivision.ID, PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
                break;
            case Blackboard.GameMode.Events:
                // For saga events the third tier is the chapter's win count, not the user level,
                // e.g. event key k, chapter 2 and TimesWon 1 give 'Event_k', 'Chapter_2',
                // 'Completed_1'.
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, string.Format("Event_{0}",SagaEventsManager.Instance.ActiveEvent.key), string.Format("Chapter_{0}", SagaEventsManager.Instance.CurrentChapter.number), string.Format("Completed_{0}",SagaEventsManager.Instance.CurrentChapterProgression.TimesWon));
                break;
            // Any mode without a case sends no start event at all.
            default:
                break;
        }
    }

    // FIN DE MATCH
    public void ProgressionEndFriendlyMatch(int goalsDelta)
    {
        // A draw (goalsDelta 0) counts as Complete, and only a negative delta is Fail.
        GAProgressionStatus result;
        
        if (goalsDelta >= 0) result = GAProgressionStatus.Complete;
        else result = GAProgressionStatus.Fail;

		// goalsDelta becomes the event score, e.g. a 3-1 win sends Complete with score 2, and a
		// 0-2 loss sends Fail with score -2.
		GameAnalytics.NewProgressionEvent(result, "Friendly", "Friendly", PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel), goalsDelta);
    }

    /// <summary>
    /// Ends the match progression for every non-Friendly mode. The first tier joins the mode's enum
    /// name and a mode-specific phase with '_', e.g. 'League_06'.
    /// </summary>
    public void ProgressionEndNonFriendlyMatch(int goalsDelta)
    {
        GAProgressionStatus result;
        // The three tiers start empty, so a mode without a case still sends an event, with a first
        // tier of just the mode name and '_'.
        string phase = string.Empty;
        string primaryGameProgression = string.Empty;
        string playerLevel = string.Empty;
        
        if (goalsDelta >= 0) result = GAProgressionStatus.Complete;
        else result = GAProgressionStatus.Fail;
        
        switch(Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.League:
                // Reports CurrentStage minus one, zero-padded, e.g. CurrentStage 7 becomes '06'
                // and the first tier 'League_06'. CurrentStage 1 gives '-01'.
                phase = (Blackboard.Instance.slot.CurrentLeague.CurrentStage -1).ToString("00");
                primaryGameProgression = Blackboard.Instance.slot.SelectedLeague.ToString("00");
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                break;
            case Blackboard.GameMode.Tournament:
                // Uses the phase saved by ProgressionStartMatch, so calling this without a
                // preceding tournament start reports the default or a stale phase.
                phase = lastPhase.ToString();
                primaryGameProgression = Blackboard.Instance.slot.SelectedTournament.ToString("00");
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                break;
            case Blackboard.GameMode.Survival:
                // Survival and TeamChallenge put the unpadded count in the phase and a fixed mode
                // name in the second tier.
                phase = Blackboard.Instance.slot.CurrentSurvival.Round.ToString();
                primaryGameProgression = "Survival";
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                break;
            case Blackboard.GameMode.TeamChallenge:
                phase = Blackboard.Instance.slot.ChallengeMatchesPlayed.ToString();
                primaryGameProgression = "TeamChallenge";
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                break;
            case Blackboard.GameMode.Division:
                phase = DivisionManager.Instance.CurrentDivision.Number.ToString();
                primaryGameProgression = "Division";
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                break;
            case Blackboard.GameMode.Events:
                phase = string.Format("Event_{0}",SagaEventsManager.Instance.ActiveEvent.key);
                primaryGameProgression = string.Format("Chapter_{0}", SagaEventsManager.Instance.CurrentChapter.number);
                // On a win the reported count is one ahead of TimesWon, e.g. TimesWon 2 reports
                // 'Completed_3' on Complete but 'Completed_2' on Fail.
                playerLevel = result == GAProgressionStatus.Complete ?  string.Format("Completed_{0}", SagaEventsManager.Instance.CurrentChapterProgression.TimesWon + 1) 
                    :  string.Format("Completed_{0}", SagaEventsManager.Instance.CurrentChapterProgression.TimesWon);
                break;
            default:
                break;
        }

		// gameMode is concatenated by enum name, so for saga events the first tier becomes
		// 'Events_Event_<key>', and goalsDelta is passed as the score.
		GameAnalytics.NewProgressionEvent(result, Blackboard.Instance.gameMode + "_" + phase, primaryGameProgression, playerLevel, goalsDelta);
    }

    /// <summary>
    /// Acts only when matchesPlayed is exactly 1, so every other count sends nothing. This sets the
    /// player's skill band once, on the first match.
    /// </summary>
    public void CustomDimensionCheckPlayerSkillToSend(int matchesPlayed, int skillPointsUnlocked)
    {
        // Se envia en la custom dimension 01 en la primera partida.
        if (matchesPlayed == 1)
        {
            // Below 4 points this is what PlayerLevelIntToCustomDimension would return anyway, so
            // both branches give the same band.
            if (skillPointsUnlocked < 4)
                GameAnalytics.SetCustomDimension01("Newbie");
            else
                PlayerSkillLevel(skillPointsUnlocked);
        }
    }
    // PROGRESSION SEGMENTATION
    public void PlayerSkillLevel(int skillPointsUnlocked)
	{
		// Sets custom dimension 01 to the band for the given point count, e.g. 10 points gives
		// 'Rookie_1'. GameAnalytics only accepts dimension values declared in its settings, so a
		// new band name must be added there too.
		GameAnalytics.SetCustomDimension01(PlayerLevelIntToCustomDimension(skillPointsUnlocked));
	}

    private string PlayerLevelIntToString(int skillPointsUnlocked)
    {
        // Formats the level tier used by most progression and design events, e.g. 12 gives
        // 'Level_12'. Callers in this class pass slot.UserLevel.
        return "Level_" + skillPointsUnlocked.ToString();
    }

    private string PlayerLevelIntToCustomDimension(int skillPointsUnlocked)
    {
        // Defaults to Newbie, which covers every count below 4, including zero and negatives.
        string result = "Newbie";

        // The bands are half-open [low, high) and contiguous, so exactly one assignment fires even
        // though every check runs. For example, 20 falls in [16, 21) and gives Pro_1, and 21 gives
        // Pro_2.
        if (skillPointsUnlocked >= 4 && skillPointsUnlocked < 6) result = "Amateur_1";
        if (skillPointsUnlocked >= 6 && skillPointsUnlocked < 9) result = "Amateur_2";
        if (skillPointsUnlocked >= 9 && skillPointsUnlocked < 13) result = "Rookie_1";
        if (skillPointsUnlocked >= 13 && skillPointsUnlocked < 16) result = "Rookie_2";
        if (skillPointsUnlocked >= 16 && skillPointsUnlocked < 21) result = "Pro_1";
        if (skillPointsUnlocked >= 21 && skillPointsUnlocked < 25) result = "Pro_2";
        if (skillPointsUnlocked >= 25 && skillPointsUnlocked < 30) result = "Master_1";
        if (skillPointsUnlocked >= 30 && skillPointsUnlocked < 36) result = "Master_2";
        if (skillPointsUnlocked >= 36 && skillPointsUnlocked < 40) result = "Champion_1";
        if (skillPointsUnlocked >= 40 && skillPointsUnlocked < 44) result = "Champion_2";
        if (skillPointsUnlocked >= 44 && skillPointsUnlocked < 48) result = "Champion_3";
        if (skillPointsUnlocked >= 48 && skillPointsUnlocked < 53) result = "AllStar_1";
        if (skillPointsUnlocked >= 53 && skillPointsUnlocked < 57) result = "AllStar_2";
        if (skillPointsUnlocked >= 57 && skillPointsUnlocked < 61) result = "AllStar_3";
        if (skillPointsUnlocked >= 61 && skillPointsUnlocked < 66) result = "Legend_1";
        if (skillPointsUnlocked >= 66 && skillPointsUnlocked < 71) result = "Legend_2";
        if (skillPointsUnlocked >= 71 && skillPointsUnlocked < 75) result = "Legend_3";
        // 75 and every higher count map to World; there is no upper band.
        if (skillPointsUnlocked >= 75 ) result = "World";

        return result;
    }


    // DESIGN:
    // Tienda / Navegación

    // DESIGN IAP PURCHASED
    public void DesignIAP(string cartType, string iap_id, PurchaseResult result)
    {
        // Strips everything up to and including the last dot of the product id, then any '_v3',
        // e.g. 'a.b.removeads_v3' becomes 'removeads'. An id without a dot is kept whole, since
        // LastIndexOf returns -1 and Remove(0, 0) removes nothing.
        iap_id = iap_id.Remove(0, iap_id.LastIndexOf('.') + 1);
        iap_id = iap_id.Replace("_v3", string.Empty);
        // Event id is IAP:<cartType>:<id>:<result>, with the result by enum name, e.g.
        // IAP:<cartType>:removeads:OK.
        GameAnalytics.NewDesignEvent("IAP:" + cartType + ":" + iap_id + ":" + result.ToString());
    }
    
    // DESIGN START GAME
    public void DesignStartGame()
    {
		GameAnalytics.NewDesignEvent("Start_Game");
    }
    
    // DESIGN END GAME
    public void DesignEndGame(int timePlayed, int goalsDelta)
    {
        string result = string.Empty;

        // Positive delta is Win and negative is Lose; the check below then turns zero into Tie, so
        // the else branch only stands for a loss once it has run.
        if (goalsDelta > 0)
        {
            result = "Win";
        }
        else
            result = "Lose";

        if (goalsDelta == 0)
            result = "Tie";

        // These are assigned in each case that uses them; the Division case uses its own locals
        // instead.
        string phase, primaryProgression, playerLevel;

        switch(Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Survival:
                // phase and primaryProgression are the same string here, e.g. round 4 gives
                // End_Game:<result>:Survival_4:Survival_4:Level_<n>.
                phase =  "Survival_" + Blackboard.Instance.slot.CurrentSurvival.Round.ToString();
                primaryProgression = "Survival_" + Blackboard.Instance.slot.CurrentSurvival.Round.ToString();
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                GameAnalytics.NewDesignEvent("End_Game:" + result + ":" + phase + ":" + primaryProgression + ":" + playerLevel, goalsDelta);
                break;
            case Blackboard.GameMode.Tournament:
                // Uses the phase saved by ProgressionStartMatch, written in both segments.
                phase = "Tournament_" + lastPhase;
                primaryProgression = "Tournament_" + lastPhase;
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);

                GameAnalytics.NewDesignEvent("End_Game:" + result + ":" + phase + ":" + primaryProgression + ":" + playerLevel, goalsDelta);
                break;
            case Blackboard.GameMode.League:
                // CurrentStage is used as is here, zero-padded, while
                // ProgressionEndNonFriendlyMatch reports CurrentStage minus one.
                phase = "League_" + Blackboard.Instance.slot.CurrentLeague.CurrentStage.ToString("00");
                primaryProgression = "League_" + Blackboard.Instance.slot.SelectedLeague.ToString("00");
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                GameAnalytics.NewDesignEvent("End_Game:" + result + ":" + phase + ":" + primaryProgression + ":" + playerLevel, goalsDelta);
                break;
            case Blackboard.GameMode.Division:
                // Same tier strings as the Division start event in ProgressionStartMatch.
                var phaseDivision = "Division_" + DivisionManager.Instance.TotalMatchesPlayed.ToString();
                var progressionDivision = "Division_" + DivisionManager.Instance.CurrentDivision.ID;
                var playerLevelDivision = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                GameAnalytics.NewDesignEvent("End_Game:" + result + ":" + phaseDivision + ":" + progressionDivision + ":" + playerLevelDivision, goalsDelta);
                break;
            default:
                // Every other mode, such as Friendly, TeamChallenge or Events, repeats the enum
                // name, e.g. End_Game:Win:Friendly:Friendly:Level_3 with goalsDelta as the value.
                phase =  Blackboard.Instance.gameMode.ToString();
                primaryProgression = Blackboard.Instance.gameMode.ToString();
                playerLevel = PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel);
                GameAnalytics.NewDesignEvent("End_Game:" + result + ":" + phase + ":" + primaryProgression + ":" + playerLevel, goalsDelta);
                break;
        }
    }
    
    // DESIGN + PROGRESSION NAVIGATION BETWEEN SCREENS:
    public void DesignAndProgressionNavigationWindow(Window window)
    {
        // Runs for each OnWindowShown once InitAnalytics has subscribed it; the window id's enum
        // name is the base of both events.
        var windowId = window.WindowId.ToString();
        
        // Si estamos en el Player Editor:
        if (window.WindowId == WindowId.PlayerEditor)
        {
            // The player editor is tagged Division while the user is joining a team or in Division
            // mode, and Menu otherwise, e.g. 'Navigation:Menu:PlayerEditor'.
            if (DivisionManager.Instance.UserIsTryingToJoinATeam || 
                Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
                windowId = "Division:" + windowId;
            else windowId = "Menu:" + windowId;
        }
        else
        {
            // Other windows get a prefix only in Events or Division mode; elsewhere the bare id is
            // sent, e.g. 'Navigation:Shop'.
            if (Blackboard.Instance.gameMode == Blackboard.GameMode.Events)
                windowId = "Events:" + windowId;
            else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
                windowId = "Division:" + windowId;
        }
            
        GameAnalytics.NewDesignEvent("Navigation:" + windowId);
        
        // Miro que no estemos en el juego
        string designStructure = "Menu";

        // The join-a-team check comes first, so it beats Events mode when both hold.
        if (DivisionManager.Instance.UserIsTryingToJoinATeam || Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
            designStructure = "Division";
        else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Events)
            designStructure = "Events";
                      
        // Each shown window also starts a progression under Menu, Division or Events, with the
        // unprefixed window id as second tier and the user level as third.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, designStructure, window.WindowId.ToString(),  PlayerLevelIntToString( Blackboard.Instance.slot.UserLevel));
    }
    
    // DESIGN SKILL UPGRADE:
    public void DesignSkillUpgrade(string skillId, string playerId)
    {
        // Event id is Add_Skill:<skillId>:<playerId>; ResourceUpgradeSkill reports the currency
        // side of the same upgrade.
        GameAnalytics.NewDesignEvent("Add_Skill:" + skillId + ":" + playerId);
    }

    
    // Design de sitio
    public void DesignMainShopSelected()
    {
        // Fixed-id navigation events, one per shop tab.
        GameAnalytics.NewDesignEvent("Navigation:Shop:Main");
    }
    
    public void DesignPremiumShopSelected()
    {
        GameAnalytics.NewDesignEvent("Navigation:Shop:Premium");
    }
    
    public void DesignFreeShopSelected()
    {
        GameAnalytics.NewDesignEvent("Navigation:Shop:Free");
    }

    public void DesignAdFullscreenWatched()
    {
		// Reached directly or through OnInterstitialShown when AdsManager reports the ad left the
		// app or was dismissed.
		GameAnalytics.NewDesignEvent("Navigation:Ad:Fullscreen");
    }

    public void DesignAdFullscreenCached()
    {
        GameAnalytics.NewDesignEvent("Navigation:Ad:FullscreenCached");
    }

	public void DesignAdVideoRequested(string where)
	{
		// The caller's location is appended as the fourth segment; GameAnalytics splits design ids
		// on ':' into at most five parts, so a location containing colons adds parts.
		string designPostfix = "Navigation:Ad:VideoRequested:" + where;

		GameAnalytics.NewDesignEvent(designPostfix);
	}

	/// <summary>
	/// Designs the ad video watched.
	/// </summary>
	/// <param name="where">Where.</param>
	/// <param name="item">Inventory item.</param>
	public void DesignAdVideoWatched(string where, InventoryItem item = null)
	{
		// Same shape as DesignAdVideoRequested with VideoCompleted, so the two can be compared per
		// location.
		string designPostfix = "Navigation:Ad:VideoCompleted:" + where;
		
		GameAnalytics.NewDesignEvent(designPostfix);
	}


	// CROSS PROMOTION INTERACTION:
	public void DesignCrossPromoOpenPopup()
	{
		// Fixed-id events for the cross-promotion popup flow.
		GameAnalytics.NewDesignEvent("Navigation:CrossPromo:OpenPopup");
	}

	public void DesignCrossPromoGoToStore()
	{
		GameAnalytics.NewDesignEvent("Navigation:CrossPromo:GoToStore");
	}

	public void DesignCrossPromoGoToGame()
	{
		GameAnalytics.NewDesignEvent("Navigation:CrossPromo:GoToGame");
	}

	public void DesignVideoRetry(bool canWatchVideo)
	{
		// The bool is appended through ToString, giving ':True' or ':False'.
		GameAnalytics.NewDesignEvent("Navigation:Retry:Video:" + canWatchVideo);
	}

    public void DesignFirstRun()
    {
		// Keeps only the letters and digits of the device model, so spaces, commas and other
		// punctuation disappear, e.g. 'Ab 1,2' becomes 'Ab12'. This keeps the model a single
		// colon-free id segment.
		string deviceModel = SystemInfo.deviceModel;
		char[] array = deviceModel.Where(char.IsLetterOrDigit).ToArray();
		string stName = new string(array);
		
		GameAnalytics.NewDesignEvent ("Install:" + stName);
	}

	// Start App.
	public void DesignStartApp (int timesStarted)
	{
		// The launch count is sent as the event's numeric value, not in the id.
		GameAnalytics.NewDesignEvent ("Start_app", timesStarted);
    }
		
	public void RankingLeague (int rankingInClasification)
	{
		// Converts a zero-based position to one-based, so position 0 is reported as 1.
		GameAnalytics.NewDesignEvent ("Ranking:League", rankingInClasification+1);
	}
	
	public void DesignRankingCupPreLeague(int rankingInClasification)
	{
		// Same one-based conversion for the cup pre-league table.
		GameAnalytics.NewDesignEvent("Ranking:CupPreleague", rankingInClasification+1);
	}
	
	public void DesignRankingCup(float phase)
	{
		// The cup phase is sent unchanged as the value.
		GameAnalytics.NewDesignEvent("Ranking:Cup", phase);
	}
	
	#endregion
	
	#region Game Tracking

	public void DesignNewLeagueStarted()
	{
        // Increments the saved league's TimesStarted, then sends TimesEnded as the value.
        // SelectedLeague indexes Leagues, so an invalid selection throws before the counter or the
        // event changes.
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesStarted++;
        GameAnalytics.NewDesignEvent("Start_league:" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name, Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded);

	}

	public void DesignNewCupStarted()
	{
        // Same as DesignNewLeagueStarted for the selected tournament.
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesStarted++;
        GameAnalytics.NewDesignEvent("Start_cup:" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name, Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded);
	}
	
	public void DesignCupWin()
	{
        // Win and lose both increment TimesEnded, so it counts finished cups of either outcome,
        // and it is the value DesignNewCupStarted sends.
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_cup:" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name + ":Win");
	}
	
	public void DesignCupLose()
	{
        // Mirror of DesignCupWin with ':Lose'.
        Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_cup:" + Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name + ":Lose");
	}
	
	public void DesignLeagueWin()
	{
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded++;
        // The result comes before the league name here, while the cup events put it after;
        // TimesEnded again counts both outcomes.
        GameAnalytics.NewDesignEvent("End_League:Win:" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);

	}
	
	public void DesignLeagueLose()
	{
        Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].TimesEnded++;
        GameAnalytics.NewDesignEvent("End_League:Lose:" + Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);
	}
	
	public void DesignSelectedTeam(string teamName)
	{
        // Event ids are built from the caller's names as given.
        GameAnalytics.NewDesignEvent("Select_team:" + teamName);
	}
	
	public void DesignSelectedPlayer(string player, string team)
	{
        GameAnalytics.NewDesignEvent("Select_player:" + player + ":FromTeam:" + team);
	}
	
	/// <summary>
	/// Designs the Facebook share.
	/// </summary>
	/// <param name="where">Where.</param>
	public void DesignFacebookShare(string where)
	{
		string designPostfix = "Social:Share:" + where;

        GameAnalytics.NewDesignEvent(designPostfix);
	}
	
	/// <summary>
	/// Designs the game center authenticate
	/// </summary>
	public void DesignGameCenter()
	{
		string designPostfix = "Social:GameCenter";
        GameAnalytics.NewDesignEvent(designPostfix);
	}

	public void DesignUnlockedCupDesign(string cupId, UnlockMode mode)
	{
		// mode is appended by enum name, e.g. Unlock:Cup:<cupId>:Purchase.
		GameAnalytics.NewDesignEvent("Unlock:Cup:" + cupId + ":" + mode);
	}
	
	public void DesignUnlockedLeagueDesign(string leagueId, UnlockMode mode)
	{
		GameAnalytics.NewDesignEvent("Unlock:League:" + leagueId + ":" + mode);
	}

	/// <summary>
	/// Designs the unlocked item.
	/// </summary>
	/// <param name="item">Item.</param>
	public void DesignUnlockedItem(InventoryItem item)
	{
		// For PreInventory items GetItemName already returns the gender, so the id becomes
		// Unlock:PlayerEditor:<gender>_<gender>.
		var itemName = GetItemName(item);

		// Gender is appended through its ToString after an underscore, not a colon, so it stays in
		// the same id segment as the item name.
		GameAnalytics.NewDesignEvent("Unlock:PlayerEditor:" + itemName + "_" + Blackboard.Instance.UserPlayer.Gender);
	}

	public void DesignOHelpShiftOpen()
	{
		GameAnalytics.NewDesignEvent("Navigation:HelpShift:Open");
	}

	public void DesignHelpShiftClose()
	{
		GameAnalytics.NewDesignEvent("Navigation:HelpShift:Close");
	}

	/// <summary>
	/// Designs More Apps Button Pressed.
	/// </summary>
	/// <param name="app">App.</param>
	public void DesignMoreAppsButtonPressed(string app)
	{
		// The app name becomes the third segment.
		GameAnalytics.NewDesignEvent("Navigation:MoreApps:" + app);
	}

	/// <summary>
	/// Sends the BRIBERIX advertisement.
	/// </summary>
	/// <param name="accepted">If set to <c>true</c> accepted.</param>
	/// <param name="appName">App name.</param>
	public void SendBRIBERIXAdvertisement(bool accepted, string appName)
	{
        // Sent as <bool>:<appName>:<UserLevel>, with the raw level number and no 'Level_' prefix.
        GameAnalytics.NewDesignEvent("BRIBERIXAdvertisement:" + accepted.ToString() + ":" + appName + ":" + Blackboard.Instance.slot.UserLevel);
	}

	/// <summary>
	/// Designs the slot save.
	/// </summary>
	/// <param name="context">Context.</param>
	public void DesignSlotSave(string context)
	{
		// context is appended as the last segment.
		GameAnalytics.NewDesignEvent("Slot:Save:" + context);
	}

	/// <summary>
	/// Designs the player editor.
	/// </summary>
	public void DesignPlayerEditor()
	{
		string where = "Menu";
		// Only the join-a-team flag is checked; unlike DesignAndProgressionNavigationWindow,
		// Division game mode alone still reports Menu.
		if (DivisionManager.Instance.UserIsTryingToJoinATeam)
			where = "Division";

		var designPostfix = "Navigation:PlayerEditor:" + where;

		GameAnalytics.NewDesignEvent(designPostfix);
	}

	public void DesignNavigationDivisionLobby()
	{
		// Fixed-id events for the division lobby, reward and end screens.
		GameAnalytics.NewDesignEvent("Navigation:Division:Lobby");
	}

	public void DesignNavigationDivisionGatcha()
	{
		GameAnalytics.NewDesignEvent("Navigation:Division:Gatcha");
	}
	
	public void DesignNavigationDivisionEnd()
	{
		GameAnalytics.NewDesignEvent("Navigation:Division:End");
	}

	/// <summary>
	/// Designs the division end.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="nextCategory">Next category.</param>
	/// <param name="nextDivision">Next division.</param>
	public void DesignDivisionEnd(DivisionResult result, DivisionModel.DivisionCategory nextCategory, int nextDivision)
	{
		// ReachTop and any other value have no case, so nothing is sent; nextCategory is appended
		// through its ToString.
		switch (result) {
		case DivisionResult.Ascent :
			GameAnalytics.NewDesignEvent("Division_Up:" + nextCategory + ":" + nextDivision);
			break;	
		case DivisionResult.Descent :
			GameAnalytics.NewDesignEvent("Division_Down:" + nextCategory + ":" + nextDivision);
			break;
		}
	}

	/// <summary>
	/// Designs the cloud facebook permission.
	/// </summary>
	/// <param name="granted">If set to <c>true</c> granted.</param>
	public void DesignCloudFacebookPermission(bool granted)
	{
		var value = granted ? "On" : "Off";
		// The cloud and equip methods send through GA_Design.NewEvent from GameAnalyticsSDK.Events
		// directly rather than the GameAnalytics class; both take a design id string.
		GA_Design.NewEvent ("Cloud:FacebookPermission:" + value);
	}

	/// <summary>
	/// Designs the cloud save permission.
	/// </summary>
	/// <param name="granted">If set to <c>true</c> granted.</param>
	public void DesignCloudSavePermission(bool granted)
	{
		var value = granted ? "On" : "Off";
		GA_Design.NewEvent ("Cloud:SavePermission:" + value);
	}

	/// <summary>
	/// Designs the cloud save.
	/// </summary>
	/// <param name="successful">If set to <c>true</c> successful.</param>
	public void DesignCloudSave(bool successful)
	{
		var value = successful ? "Success" : "Failure";
		// Produces ids such as 'Cloud:Save: Success', with a space after the last colon.
		GA_Design.NewEvent ("Cloud:Save: " + value);
	}

	/// <summary>
	/// Designs the cloud conflict solved.
	/// </summary>
	/// <param name="userChoice">User choice.</param>
	public void DesignCloudConflictSolved(string userChoice)
	{
		// Uses the same 'Cloud:Save: ' prefix as DesignCloudSave, so the user's choice shares that
		// event group with Success and Failure.
		GA_Design.NewEvent ("Cloud:Save: " + userChoice);
	}


	public void DesignEquipItem(InventoryItem item)
	{
		var itemName = GetItemName(item);

		// Gender comes before the item name here, as Equip:<gender>:<itemName>.
		GA_Design.NewEvent ("Equip:" + Blackboard.Instance.UserPlayer.Gender + ":" + itemName);
	}

	public void DesignMusicSettingChanged(bool enabled)
	{
		var value = enabled ? "On" : "Off";
		// Each settings toggle reports On or Off as the last segment.
		GameAnalytics.NewDesignEvent ("Settings:Music:" + value);
	}

	public void DesignSoundSettingsChanged(bool enabled)
	{
		var value = enabled ? "On" : "Off";
		GameAnalytics.NewDesignEvent ("Settings:Sounds:" + value);
	}
	
	public void DesignAlertsSettingChanged(bool enabled)
	{
		var value = enabled ? "On" : "Off";
		GameAnalytics.NewDesignEvent ("Settings:Alerts:" + value);
	}
	
	public void DesignEveryPlaySettingChanged(bool enabled)
	{
		var value = enabled ? "On" : "Off";
		GameAnalytics.NewDesignEvent ("Settings:Everyplay:" + value);
	}

	public void DesignGamepadSettingChanged(bool enabled)
	{
		var value = enabled ? "On" : "Off";
		GameAnalytics.NewDesignEvent ("Settings:Gamepad:" + value);
	}

	public void DesignLanguageSettingChanged(string language)
	{
		// The language string is appended as given.
		GameAnalytics.NewDesignEvent ("Settings:Language:" + language);
	}

	public void DesignHacker(string hackData)
	{
		GameAnalytics.NewDesignEvent ("HackedGame:" + hackData);
	}
	#endregion


	// PROGRESSION SEGMENTATION
	public void ProgressionTutorialStepStart(string stepId)
	{
		// The step id is appended without a separator, e.g. step '3' gives 'Tutorial3'. The start
		// and end methods build the same name, so the Start and Complete events match.
		string stepName = string.Format("Tutorial{0}", stepId);
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, stepName);
	}

    public void ProgressionTutorialStepEnd(string stepId, float uptime)
    {
        string stepName = string.Format ("Tutorial{0}", stepId);
        // Completes the single-tier progression started by ProgressionTutorialStepStart.
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, stepName);
    }


    // RESOURCE
    // Partida / LigaOCopa / VideoGratis / Compra IAP("Currency_Shop") /
    // Compra Monedas("Shop" o "Currency_Shop")
    // / Gastar en... Desbloquear ropa/ Partida("Game")
    // Nota:currency -> monedas que nos ofrecen -> Hard o Soft

    /// <summary>
    /// Resources the get free currency.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="itemId">Item identifier.</param>
    public void ResourceGetFreeCurrency(resourceCurrency currency, float amount, string itemId)
    {
        // Same prefix-and-suffix stripping as DesignIAP, so 'a.b.pack_v3' becomes 'pack'.
        itemId = itemId.Remove(0, itemId.LastIndexOf('.') + 1);
        itemId = itemId.Replace("_v3", string.Empty);

        // Source flow with item type Reward. GameAnalytics requires resource currencies and item
        // types to be declared in its settings, so any new value sent here must be added there.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Reward", itemId);
    }

    /// <summary>
    /// Resources the win league.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    public void ResourceWinLeague(resourceCurrency currency, float amount)
    {
        // The selected league's name is the item id, so SelectedLeague must index Leagues.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinLeague", 
                Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name);
    }

    /// <summary>
    /// Resources the win cup.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    public void ResourceWinCup(resourceCurrency currency, float amount)
    {
        // The selected tournament's name is the item id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinCup", 
                Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name);
    }

    /// <summary>
    /// Resources the win match.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="gameMode">Game mode.</param>
    public void ResourceWinMatch(resourceCurrency currency, float amount, string gameMode)
    {
		// gameMode is whatever label the caller passes.
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "WinMatch", gameMode);
	}

    /// <summary>
    /// Resources the win rewarded match.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="rewardId">Reward identifier.</param>
    public void ResourceWinRewardedMatch(Currency currency, float amount, string rewardId)
    {
        // Maps the game's Currency to resourceCurrency. Any other value, such as Currency.Videos,
        // throws ArgumentOutOfRangeException and no event is sent.
        resourceCurrency resourceCurrencyType;

        switch (currency)
        {
            case Currency.Gold:
                resourceCurrencyType = resourceCurrency.premiumCurrency;
                break;
            case Currency.Money:
                resourceCurrencyType = resourceCurrency.mainCurrency;
                break;
            case Currency.Skills:
                resourceCurrencyType = resourceCurrency.Skills;
                break;
            case Currency.PowerUp:
                resourceCurrencyType = resourceCurrency.PowerUp;
                break;
            case Currency.PlayerEditor:
                resourceCurrencyType = resourceCurrency.PlayerEditor;
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }

        // Item type WinRewardedMatch, with the reward id as item id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, resourceCurrencyType.ToString(), amount, "WinRewardedMatch", rewardId);
    }

    /// <summary>
    /// Resources the tie match.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="matchId">Match identifier.</param>
    public void ResourceTieMatch(resourceCurrency currency, float amount, string matchId)
    {
        // Item type TieMatch, with the match id as item id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "TieMatch", matchId);
    }

    /// <summary>
    /// Resources the get currency.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="itemId">Item identifier.</param>
    public void ResourceGetCurrency(resourceCurrency currency, float amount, string itemId)
    {
        // Same stripping as DesignIAP, so IAP item ids match the names used there.
        itemId = itemId.Remove(0, itemId.LastIndexOf('.') + 1);
        itemId = itemId.Replace("_v3", string.Empty);
    	
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "IAP", itemId);
    }

    /// <summary>
    /// Resources the excange gold for cash.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="itemId">Item identifier.</param>
    public void ResourceExcangeGoldForCash(resourceCurrency currency, float amount, string itemId)
    {
        // Sink flow: the given currency is spent, item type Cash.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Cash", itemId);
    }

    /// <summary>
    /// Resources the get coins.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="coinsPack">Coins pack.</param>
    public void ResourceGetCoins(resourceCurrency currency, float amount, string coinsPack)
    {
        // The coins pack is sent as given, without stripping.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Purchase", coinsPack);
    }

    /// <summary>
    /// Resources the use gems to retry.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    public void ResourceUseGemsToRetry(resourceCurrency currency, float amount)
    {
        // Fixed item type and id for every retry.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "RetryMatch", "GemsToRety");
    }

    /// <summary>
    /// Resources the unlocked cup.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="cupId">Cup identifier.</param>
    public void ResourceUnlockedCup(resourceCurrency currency, float amount, string cupId)
    {
		// Sink flows for unlocking cups, leagues and uniforms, with the unlocked id as item id.
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "UnlockCup", cupId);
    }

    /// <summary>
    /// Resources the unlocked league.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="leagueId">League identifier.</param>
    public void ResourceUnlockedLeague(resourceCurrency currency, float amount, string leagueId)
    {
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "UnlockLeague", leagueId);
    }

    /// <summary>
    /// Resources the unlocked uniform.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="uniformId">Uniform identifier.</param>
    public void ResourceUnlockedUniform(resourceCurrency currency, float amount, string uniformId)
    {
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Uniform", uniformId);
    }

    /// <summary>
    /// Resources the upgrade skill.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="skillId">Skill identifier.</param>
    /// <param name="playerId">Player identifier.</param>
    public void ResourceUpgradeSkill(resourceCurrency currency, float amount, string skillId, string playerId)
    {
        // Skill from Player ID
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, "Skill", skillId);
        
        // Player skills
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Skills", 1, "Upgrade", playerId);
    }

    /// <summary>
    /// Resources the unlocked item.
    /// </summary>
    /// <param name="item">Item.</param>
    public void ResourceUnlockedItem(InventoryItem item)
    {
    	// No enviar los items que se desbloquean por video
    	if (item.buyPrice.currency == Currency.Videos)
    		return;

		// Always reported as premiumCurrency with the buy quantity, whatever other currency
		// buyPrice names. The user level is the item id.
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, resourceCurrency.premiumCurrency.ToString(), item.buyPrice.quantity, "PlayerEditor", 
            Blackboard.Instance.slot.UserLevel.ToString());
    }

    /// <summary>
    /// Resources the power up used.
    /// </summary>
    /// <param name="powerUpId">Power up identifier.</param>
    public void ResourcePowerUpUsed(string powerUpId)
    {
        // Each call sinks exactly one PowerUp, item type Game.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "PowerUp", 1, "Game", powerUpId);
    }

    /// <summary>
    /// Resources the power up purchased.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="powerUpId">Power up identifier.</param>
    /// <param name="amount">Amount.</param>
    public void ResourcePowerUpPurchased(resourceCurrency currency, string powerUpId, float amount)
    {
        // Source of PowerUp with the purchased amount, item type Purchase, under the fixed
        // currency name 'PowerUp'.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "PowerUp", amount, "Purchase", powerUpId);
    }

    /// <summary>
    /// Resources the power as a reward.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="powerUpId">Power up identifier.</param>
    /// <param name="amount">Amount.</param>
    public void ResourcePowerAsAReward(resourceCurrency currency, string powerUpId, float amount)
    {
        // Same as ResourcePowerUpPurchased with item type Reward.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "PowerUp", amount, "Reward", powerUpId);

    }

    /// <summary>
    /// Resources the match ended.
    /// </summary>
    /// <param name="playerGoals">Player goals.</param>
    /// <param name="opponentGoals">Opponent goals.</param>
    public void ResourceMatchEndedGoals(int playerGoals, int opponentGoals)
    {
        // Goals scored are a Source and goals conceded a Sink of 'Goal', so the net flow equals
        // the goal difference, e.g. a 3-1 result adds 3 and removes 1.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Goal", playerGoals, "Game", "Points");
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Goal", opponentGoals, "Game", "Points");
    }

    /// <summary>
    /// Resources the challenge completed.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="team">Team.</param>
    public void ResourceChallengeCompleted(resourceCurrency currency, float amount, string team)
    {		
        // The team name is the item id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source,currency.ToString(), amount, "Challenge", team);
    }

    /// <summary>
    /// Resources the video watched.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="location">Location.</param>
    public void ResourceVideoWatched(resourceCurrency currency, float amount, string location)
    {
    	// Obtenido por haber visto un anuncio
    	GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, currency.ToString(), amount, "Video", location);
    }


    /// <summary>
    /// Resources the social.
    /// </summary>
    /// <param name="currency">Currency.</param>
    /// <param name="amount">Amount.</param>
    /// <param name="action">Action.</param>
    public void ResourceSocial(resourceCurrency currency, float amount, string action)
    {		
        // The social action is the item id.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, "Social", action);
    }


    /// <summary>
    /// Transactions the completed android.
    /// </summary>
    /// <param name="purchase">Purchase.</param>
    /// <param name="product">Product.</param>
    public void BusinessTransactionCompletedAndroid(GooglePurchase purchase, GoogleSkuInfo product)
    {
        // Defaults to premiumCurrency; only the two listed product ids report their own virtual
        // currency names.
        string currency = "premiumCurrency";

        switch (product.productId)
        {
            case "com.peltara.headsoccer.doublecoins_v3":
                currency = "DoubleCash";
                break;
            case "com.peltara.headsoccer.removeads_v3":
                currency = "RemoveAds";
                break;
        }
        // Keeps only the digits of the localized price and parses them, so '1,99 €' gives 199. A
        // price with no digits makes int.Parse throw FormatException, and a very long digit string
        // throws OverflowException.
        int amount = int.Parse(new string(product.price.Where(char.IsDigit).ToArray()));

        // The current window id becomes the cart type, and purchase.originalJson is passed as the
        // receipt.
        string id = product.productId;
        // Same stripping as DesignIAP, so business and design events share item ids.
        id = id.Remove(0, id.LastIndexOf('.') + 1);
        id = id.Replace("_v3", string.Empty);
        
        // Introducir con Signature!
        GameAnalytics.NewBusinessEventGooglePlay(product.priceCurrencyCode, amount, currency, id,
            WindowManager.Instance.CurrentWindow.WindowId.ToString(), purchase.originalJson,
            "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
    }


	/// <summary>
	/// Sends the adjust event.
	/// </summary>
	/// <param name="token">Token.</param>
    public void SendAdjustEvent(string token)
    {
       // Tracks an event by its Adjust token with no revenue or extra parameters.
       AdjustEvent adjustEvent = new AdjustEvent(token);
       Adjust.trackEvent(adjustEvent); 
    }

	/// <summary>
	/// Sends the adjust purchased item.
	/// </summary>
	/// <param name="token">Token.</param>
	/// <param name="value">Value.</param>
    public void SendAdjustPurchasedItem (string token,double value)
    {
        AdjustEvent adjustEvent = new AdjustEvent(token);
        // Revenue is always recorded in EUR, whatever currency the value was charged in.
        adjustEvent.setRevenue(value, "EUR");
        Adjust.trackEvent(adjustEvent); 
    }

	/// <summary>
	/// Gets the name of the item.
	/// </summary>
	/// <returns>The item name.</returns>
	/// <param name="item">Item.</param>
	private string GetItemName(InventoryItem item)
	{
		// Items whose id has the Zone tag PreInventory are named by the user's gender, all others
		// by item.name; a null item throws.
		string itemName = item.InventoryItemId.GetTagValue ("Zone") == "PreInventory" ? Blackboard.Instance.UserPlayer.Gender.ToString() : item.name;
		return itemName;
	}

	#endregion
}
