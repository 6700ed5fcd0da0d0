/*
 * Runs the main menu window. The public GoTo methods set the game mode on the shared Blackboard,
 * navigate through WindowManager to that mode's next window and send a game-mode analytics event.
 * The window hooks do the per-showing work. Pre-show starts the date fetch, social login and event
 * setup, clears the game mode back to None and finds the menu player. Shown updates the no-ads
 * button and enables the menu player, and an exit animation disables it again. Handlers subscribed
 * in OnEnable refresh the no-ads button after a purchase, and when the connection turns Online
 * they load saga events and insert one button per active event into the game-mode list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using ElmeNex;
using System.Linq;
using ElmeNex.Core;
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;

using DebugTools;

public class Main : WindowLogic
{
    // Objects
    [SerializeField] GameObject noAdsButton;
    /// <summary>
    /// Container that the spawned event buttons are parented to and registered with; it is
    /// initialized again on every pre-show.
    /// </summary>
    [SerializeField] GameModesController _gameModesButtons = null;

    private GameObject playerAndBall;
    /// <summary>
    /// Collects every event button that ConfigureEventsButtons spawns, and WindowHidden disables
    /// each one; entries are never removed.
    /// </summary>
    private List<EventButton> _eventButtons = new List<EventButton>();
    /// <summary>
    /// Looked up by LoadMenuPlayer and may stay null, which is why the enable and disable helpers
    /// check it first.
    /// </summary>
    private PlayerAndBallManager _playerAndBallManager;

    /// <summary>
    /// Last status received by the connection-status handler; this is the only place it is written.
    /// </summary>
    private InternetStatus internetStatus;

	/// <summary>
	/// These two subscriptions are paired with the removals in OnDisable.
	/// </summary>
	private void OnEnable ()
	{
        Debugger.LogInfo($"Internet status: {InternetManager.Instance.internetStatus}");
        Debugger.LogInfo($"On enable at {Time.realtimeSinceStartup}");
        
        SingletonInAppManager.Instance.OnNoAdsPurchaseCompleted += OnAnyItemBougth;
        InternetManager.Instance.InternetStatusUpdated += InternetManagerOnInternetStatusUpdated;
    }

    private void OnDisable()
    {
        // Handlers are only removed while the singleton reports a valid instance.
        if (SingletonInAppManager.IsInstanceValid)
        {
            SingletonInAppManager.Instance.OnNoAdsPurchaseCompleted -= OnAnyItemBougth;
        }

        if (InternetManager.IsInstanceValid)
        {
            InternetManager.Instance.InternetStatusUpdated -= InternetManagerOnInternetStatusUpdated;
        }
    }

    /// <summary>
    /// The editor flow reuses TeamChallenge mode, which makes MatchLoader choose the last entry of
    /// Constants.stadiums as the stadium.
    /// </summary>
    public void GoToPlayerEditor()
	{
        Blackboard.Instance.gameMode = Blackboard.GameMode.TeamChallenge;
        WindowManager.Instance.NavigateTo(WindowId.PlayerEditorPlayerSelection);
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Editor");
    }

    /// <summary>
    /// Friendly and Survival always reset the team before navigating, while League and Tournament
    /// do so only when no saved competition is active.
    /// </summary>
    public void GoToFriendly()
    { 
        Blackboard.Instance.ChangeTeamNotInCurrentSeasson();
        Blackboard.Instance.gameMode = Blackboard.GameMode.Friendly;
        WindowManager.Instance.NavigateTo(WindowId.MatchPlayers);
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Amistoso");
    }

	public void GoToLeague()
	{
        Blackboard.Instance.gameMode = Blackboard.GameMode.League;

        // An active saved league opens a yes/no continue popup tagged ContinueLeague instead of
        // going to team selection.
        if (Blackboard.Instance.slot.CurrentLeague.Active)
        {
            EvaluateShowAlertContinueLeague();
        }
        else
        {
            Blackboard.Instance.ChangeTeamNotInCurrentSeasson();
            WindowManager.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
        }

        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Liga");
    }

	public void GoToTournament()
	{
        Blackboard.Instance.gameMode = Blackboard.GameMode.Tournament;

        if (Blackboard.Instance.slot.CurrentTournament.Active)
        {
            EvaluateShowAlertContinueTournament();
        }
        else
        {
            Blackboard.Instance.ChangeTeamNotInCurrentSeasson();
            WindowManager.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
        }

        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Copa");
    }

    public void GoToSurvival()
    {
        Blackboard.Instance.ChangeTeamNotInCurrentSeasson();
        Blackboard.Instance.gameMode = Blackboard.GameMode.Survival;
        WindowManager.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Desafio");
    }

    /// <summary>
    /// A pending promotion or relegation takes priority and lets DivisionManager pick the window;
    /// otherwise the lobby opens. The mode is set after navigating.
    /// </summary>
    private void GoToDivision()
    {
        if (DivisionManager.Instance.UserDidAscend || DivisionManager.Instance.UserDidDescend)
        {
            DivisionManager.Instance.NavigateToProperDivisionWindow();
        }
        else
        {
            WindowManager.Instance.NavigateTo(WindowId.DivisionLobby);
        }
        
        Blackboard.Instance.gameMode = Blackboard.GameMode.Division;
    }

    public void GoToDivisionOrEditor()
    {
        PlayerModel editorPlayer = null;

        // The first saved dynamic-parts entry whose TeamID is not "BRIBERIX" becomes the editor
        // player. If there is no such entry, or the list is empty, editorPlayer stays null.
        PlayerModelDynamicParts dps = Blackboard.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(p => p.TeamID != "BRIBERIX");

        if (dps != null)
        {
            editorPlayer = dps.ToPlayerModel();
        }        

        // With no editor player, a create-player popup opens and UserIsTryingToJoinATeam is
        // raised; WindowPreShow clears that flag the next time this menu is prepared.
        if (editorPlayer == null)
        {
            WindowManager.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.NoCustomEditor, new List<object>() { Localization.Get("CREATEPLAYER"), "OK" }));
            DivisionManager.Instance.UserIsTryingToJoinATeam = true;
        }
        else
        {
            Blackboard.Instance.UserPlayer = editorPlayer;
            // The user team is resolved from the database by the player's TeamId before entering
            // divisions.
            Blackboard.Instance.UserTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId);
            GoToDivision();
        }
        
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendGameModeInteraction("Divisiones");
    }

	
	/// <summary>
	/// The XXXX placeholder in the localized CONTINUECOMPETITION text is replaced with the
	/// localized name of the selected league. For example, a league named "L1" yields the template
	/// with XXXX swapped for Localization.Get("L1"). The four strings are passed in order: title,
	/// message, CONTINUE and NEWONE.
	/// </summary>
	private void EvaluateShowAlertContinueLeague()
	{
        string leagueName = Blackboard.Instance.slot.Leagues[Blackboard.Instance.slot.SelectedLeague].name;
        string message = Localization.Get("CONTINUECOMPETITION");
        message = message.Replace("XXXX", Localization.Get(leagueName));
        WindowManager.Instance.NavigateTo(WindowId.YesOrNoPopup, new WindowViewConfiguration(WindowContext.ContinueLeague, new List<object>()
                                                                                                                               {
                                                                                                                                    Localization.Get("League"),
                                                                                                                                    message, 
                                                                                                                                    Localization.Get("CONTINUE"), 
                                                                                                                                    Localization.Get("NEWONE")
                                                                                                                               }));   
	}
	
	/// <summary>
	/// Same continue prompt as for leagues, using the SelectedTournament index and the Cup title.
	/// </summary>
	private void EvaluateShowAlertContinueTournament()
	{
        string tournamentName = Blackboard.Instance.slot.Tournaments[Blackboard.Instance.slot.SelectedTournament].name;
        string message = Localization.Get("CONTINUECOMPETITION");
        message = message.Replace("XXXX", Localization.Get(tournamentName));
        WindowManager.Instance.NavigateTo(WindowId.YesOrNoPopup, new WindowViewConfiguration(WindowContext.ContinueTournament, new List<object>()
                                                                                                                               {
                                                                                                                                    Localization.Get("Cup"), 
                                                                                                                                    message, 
                                                                                                                                    Localization.Get("CONTINUE"), 
                                                                                                                                    Localization.Get("NEWONE")
                                                                                                                               }));   	
	}
	
	private void OnDestroy() 
	{
        if (SingletonInAppManager.IsInstanceValid)
        {
            SingletonInAppManager.Instance.OnAnyItemBought -= OnAnyItemBougth;
        }		
	}	
	
	/// <summary>
	/// Only when the server's version is newer than the stored one and the state is 1, this stores
	/// the server version and moves the state to 2. It runs on show and again one second later
	/// through Invoke, which looks the method up by this name.
	/// </summary>
	private void ManageBRIBERIXAdvertisementPopup()
	{
        if (Blackboard.Instance.config.serverDataSave.BRIBERIXAdvertisementVersion > Blackboard.Instance.slot.BRIBERIXAdvertismentVersion && Blackboard.Instance.slot.BRIBERIXAdvertismentState == 1)
        {
            Blackboard.Instance.slot.BRIBERIXAdvertismentVersion = Blackboard.Instance.config.serverDataSave.BRIBERIXAdvertisementVersion;
            Blackboard.Instance.slot.BRIBERIXAdvertismentState = 2;
        }
	}
	
	/// <summary>
	/// Any recorded in-app purchase hides the no-ads button; otherwise its price label is
	/// refreshed.
	/// </summary>
	private void ApplyRulesToNoAdsButtonPurchase()
	{
        if (SingletonInAppManager.Instance.HasPaidForInApps())
	    {
            if (noAdsButton.activeSelf)
            {
                noAdsButton.SetActive(false);
            }
        }
	    else
        {
            RefreshNoAdsPayment();
        }
	}

    /// <summary>
    /// Returns early when NoAds itself is owned. Otherwise it collapses the button to zero scale
    /// and writes the NoAds price into its "Text - Quantity" child; WindowShown later sets the
    /// scale back to one.
    /// </summary>
    private void RefreshNoAdsPayment()
    {
        if (SingletonInAppManager.Instance.IsNoAdsBought())
        {
            return;
        }

        noAdsButton.transform.localScale = Vector3.zero;
        noAdsButton.transform.Find("Text - Quantity").GetComponent<Text>().text = SingletonInAppManager.Instance.GetIAPInfo(IAPType.NoAds).Price;
    }

	public void RefreshSurvivalRecord()
	{}

    private void LoadMenuPlayer()
    {
        _playerAndBallManager = FindObjectOfType<PlayerAndBallManager>();
    }

    private void EnableMenuPlayer()
    {
        if(_playerAndBallManager == null) return;

        _playerAndBallManager.SetActive(true);
    }

    private void DisableMenuPlayer()
    {
        if(_playerAndBallManager == null) return;
        
        _playerAndBallManager.SetActive(false);
    }

    /// <summary>
    /// Purchase callback that logs a no-ads conversion and then reapplies the button rules.
    /// </summary>
    private void OnAnyItemBougth()
    {
        // Analytics
        SingletonAnalyticsManager.Instance.GoogleAnalyticsSendNoAdsConversionEvent();
        ApplyRulesToNoAdsButtonPurchase();
    }


    /// <summary>
    /// Only the Exit animation hides the menu player, and EnableMenuPlayer in WindowShown brings it
    /// back.
    /// </summary>
    protected override void WindowAnimationStarted(Window window, GUIAnimationContext guiAnimationContext)
    {
        if (guiAnimationContext == GUIAnimationContext.Exit)
        {
            DisableMenuPlayer();
        }
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        // The date fetch, social login and saga-event init start each time the menu is prepared.
        InternetManager.Instance.GetNistOrSystemDateAsync();

        SocialGamingFactory.Build(false).LoginToService();
        SagaEventsManager.Instance.Init();

        // Returning from division mode sets OpponentPlayer to the first player of OpponentTeam,
        // and returning from an unfinished tutorial initializes ads.
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Division)
        {
            Blackboard.Instance.OpponentPlayer = Blackboard.Instance.OpponentTeam.Players[0];
        }
        else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tutorial && !Blackboard.Instance.slot.TutorialCompleted)
        {
            AdsManager.Instance.Init();
        }
        
        // The reset to None has to come after the checks above, because they read the previous
        // mode.
        Blackboard.Instance.gameMode = Blackboard.GameMode.None;
        LoadMenuPlayer();
        
        if (DivisionManager.Instance.UserIsTryingToJoinATeam)
        {
            Debugger.LogInfo("Entering in Main with 'UserIsTryingToJoinATeam' set to true. Setting it to false...");
            DivisionManager.Instance.UserIsTryingToJoinATeam = false;
        }

        // playersMoved is a one-shot flag: it is cleared before the EDITEDPLAYERMOVED popup opens,
        // so the popup appears once per move.
        if (Blackboard.Instance.playersMoved)
        {
            Blackboard.Instance.playersMoved = false;
            WindowManager.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(new List<object>() { Localization.Get("EDITEDPLAYERMOVED"), Localization.Get("OK") }));
        }
        
        _gameModesButtons.Init();
    }

    /// <summary>
    /// For each active event, the prefab is instantiated under the game-modes container at sibling
    /// index 2, given an EventButton for that event, and registered in both lists. Each insert at
    /// index 2 pushes earlier ones down, so with events A then B, B sits at 2 and A at 3.
    /// </summary>
    private void ConfigureEventsButtons()
	{
        //Not need to spawn buttons if there is no event.
        if (!SagaEventsManager.Instance.AnyActiveEvent)
        {
            Debugger.LogInfo ("There is no active event.");
            return;
        }
        
        Debugger.LogInfo ("Configuring event button...");

        GameObject eventButtonPrefab = Resources.Load<GameObject>("Button - MainMenu_GameMode_Events");
        foreach (var evt in SagaEventsManager.Instance.ActiveEventsList)
        {
            GameObject newButton = Instantiate(eventButtonPrefab);
            newButton.SetActive(true);
            newButton.transform.SetParent(_gameModesButtons.transform);
            // SetParent keeps the world transform by default, so the local scale is reset to one
            // afterwards.
            newButton.transform.localScale = Vector3.one;
            newButton.transform.SetSiblingIndex(2);
            
            var eventButton = newButton.AddComponent<EventButton>();
            eventButton.InitWithEvent(evt);
            _eventButtons.Add(eventButton);
            _gameModesButtons.AddButton(newButton);
        }
    }
	
	/// <summary>
	/// The no-ads button plays its Entry animation at full scale unless an in-app purchase exists.
	/// Setting the scale here overrides the zero scale that RefreshNoAdsPayment may set just
	/// before.
	/// </summary>
	protected override void WindowShown(Window window)
	{
        ApplyRulesToNoAdsButtonPurchase();
        ManageBRIBERIXAdvertisementPopup();

        if (Blackboard.Instance.config.serverDataSave.EnableHeroesButton)
        {
            string url = string.Empty;

            url = Blackboard.Instance.config.serverDataSave.AndroidHeroesURL;
        }
		    
        if (SingletonInAppManager.Instance.HasPaidForInApps())
        {
            noAdsButton.SetActive(false);
        }
        else
        {
            noAdsButton.SetActive(true);
            noAdsButton.transform.localScale = Vector3.one;
            noAdsButton.GetComponent<Animator>().Play("Entry"); 
        }

        EnableMenuPlayer();
        Invoke("ManageBRIBERIXAdvertisementPopup", 1);

        Blackboard.Instance.RefundSpentMoneyInDescentUpgradedPlayers();
    }

	/// <summary>
	/// Event buttons are disabled but neither destroyed nor removed from the list.
	/// </summary>
	protected override void WindowHidden(Window window)
	{
        foreach (var button in _eventButtons)
        {
            button.Disable();
        }
	}

    public void PurchaseNoAds()
    {
        SingletonInAppManager.Instance.Purchase(IAPType.NoAds);
    }

    private void InternetManagerOnInternetStatusUpdated(InternetStatus status)
    {
        Debugger.LogInfo($"Internet status: {InternetManager.Instance.internetStatus}");
        Debugger.LogInfo($"Checked internet connection at {Time.realtimeSinceStartup}");
        this.internetStatus = status;

        // Events load only online: once the status turns Online after the menu showed, load them and place their buttons.
        if (status == InternetStatus.Online && !SagaEventsManager.Instance.AnyActiveEvent)
        {
            // Once an event is active, later Online updates skip this block, so the buttons are
            // not spawned a second time.
            SagaEventsManager.Instance.Init();
            ConfigureEventsButtons();
        }
    }       
}
