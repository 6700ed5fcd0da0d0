/*
 * Runs the pre-match screen that shows the user's player and the opponent, their kits, power-ups
 * and badges, and leads on to the match, the inventory or the league and tournament tables. In
 * division mode on forward entry, it fakes matchmaking. Once the user's player has been displayed,
 * the opponent displayer is cycled through a random number of opponents with random delays, and
 * the last one is drawn with the difficulty from DivisionManager. Input stays locked until the
 * cycle ends. Blackboard and displayer events are subscribed in WindowPreShow and WindowShown and
 * removed in WindowPreHide and WindowHidden, so they must stay paired.
 */
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using ElmeNex.BRALAFENGames.Logic.Division;
using ElmeNex.BRALAFENGames.Utils.Api;
using ElmeNex.BRALAFENGames.Utils.Api.Messages;
using BRALAFENGames.App;
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayers : WindowLogic
{
    public PlayerDisplayer playerDisplayer;
    public PlayerDisplayer opponentDisplayer;
    public PlayerLoader player;
    public PlayerLoader opponent;
    public GameObject leagueTableButton;
    public PlayerLoader cpuPlayerLoader;
    [SerializeField] BadgeManager SkillsBadge;
    [SerializeField] BadgeManager PowerUpBadge;
    [SerializeField] private GUIPlayerInfo _playerInfo;
    [Header("Divisions matchmaking simulations")]
    private bool matchmakingSimulated;
    [SerializeField] private int minNumberOfPlayers;
    [SerializeField] private int maxNumberOfPlayers;
    [SerializeField] private float minWaitTime;
    [SerializeField] private float maxWaitTime;
    /// <summary>
    /// Drawn from minNumberOfPlayers and maxNumberOfPlayers with UnityEngine.Random.Range(int,
    /// int), whose upper bound is exclusive. Equal bounds return that bound.
    /// </summary>
    private int numberOfPlayersToSimulateMatchmaking;
    private int currentSimulatedPlayer;

    /// <summary>
    /// Kept from WindowPreShow because WindowShown and OnPlayerDisplayed get no direction argument,
    /// and only forward entry runs the matchmaking cycle.
    /// </summary>
    private bool forward;
    
    protected override void WindowPreShow(Window window, bool forward)
    {
        this.forward = forward;
        // The league table button appears only while a league or a tournament of the current mode
        // is active.
        leagueTableButton.SetActive(IsALeagueInProgress() || IsATournamentInProgress());

        if (_playerInfo != null)
        {
            _playerInfo.RefreshInformation();
        }

        if (forward)
        {
            // In division mode, both displayers stay off until WindowShown turns the player on,
            // which starts the matchmaking sequence. Other modes just roll a random CPU kit.
            if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division)
            {
                playerDisplayer.Enabled = false;
                opponentDisplayer.Enabled = false;
            }
            else
            {
                CPURandomClothes();
            }
        }
        FixClothesOption();
        // Before the user's player changes, Unsubscribe resets the tweaked skills and detaches the
        // displayer; after the change, Subscribe reattaches it. Opponent team changes reload the
        // CPU power-up.
        Singleton<Blackboard>.Instance.OnPreUserPlayerChanged += Unsubscribe;
        Singleton<Blackboard>.Instance.OnUserPlayerChanged += Subscribe;
        Singleton<Blackboard>.Instance.OnOpponentTeamChanged += cpuPlayerLoader.LoadPowerUp;
        cpuPlayerLoader.LoadPowerUp();
        
        InitBadges();
        Subscribe();

    }

    void InitBadges()
    {
        if (SkillsBadge != null)
        {
            SkillsBadge.Init();
            SkillsBadge.Refresh();
        }
        if (PowerUpBadge != null)
        {
            PowerUpBadge.Init();
            PowerUpBadge.Refresh();
        }

    }

    public void Subscribe()
    {
        playerDisplayer.Subscribe();
    }

    public void Unsubscribe()
    {
        // Leaving the screen or switching player discards any skill tweaks. Listeners of
        // OnUserSkillsUpdated are told through the event.
        resetTweakUserSkills();
        playerDisplayer.Unsubscribe();
    }

    private void FixClothesOption()
    {
        // Uses the kit saved for the user's team ID, or falls back to kit 0 when the team has no
        // entry.
        if (Singleton<Blackboard>.Instance.slot.UserEquipation.ContainsKey(Singleton<Blackboard>.Instance.UserTeam.ID))
        {
            player.PlayerClothes(Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
        }
        else
        {
            player.PlayerClothes(0);
        }
    }

    private void CPURandomClothes()
    {
        // rn lies in 0..99. Below 25 gives kit 1 (25%), 25..49 gives kit 2 (25%), and 50..99 gives
        // kit 0 (50%).
        int rn = UnityEngine.Random.Range(0, 100);
        if (rn < 25)
        {
            opponent.CPUClothes(1);
        }
        else if (rn < 50)
        {
            opponent.CPUClothes(2);
        }
        else
        {
            opponent.CPUClothes(0);
        }
    }

    void resetTweakUserSkills()
    {
        Singleton<Blackboard>.Instance.UserPlayer.ResetSkills();
        Singleton<Blackboard>.Instance.OnUserSkillsUpdated.Invoke();
    }

    protected override void WindowShown(Window window)
    {
        // The displayers are switched off before the handler is attached, so the display that
        // follows enabling playerDisplayer is the one that reaches OnPlayerDisplayed. The input
        // lock added here is removed only when OpponentDisplayerOnOnPlayerDisplayed ends the
        // cycle.
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division && forward)
        {
            matchmakingSimulated = false;
            playerDisplayer.Enabled = false;
            opponentDisplayer.Enabled = false;
            playerDisplayer.OnPlayerDisplayed += OnPlayerDisplayed;
            playerDisplayer.Enabled = true;
            player.PlayerClothes(Singleton<Blackboard>.Instance.UserKit);
            Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.SimulatingMatchmaking);
        }

        // The skill tutorial needs tutorials enabled in the server config, the skill tutorial not
        // yet completed, a mode other than TeamChallenge, and a MatchPlayersViewConfigurator on
        // the same GameObject.
        if(!Singleton<Blackboard>.Instance.config.serverDataSave.TutorialEnabled)
            return;
        if(Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted)
            return;
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            return;
        MatchPlayersViewConfigurator _configurator = this.GetComponent<MatchPlayersViewConfigurator>();
        if(_configurator == null)
            return;
        _configurator.EnableTutorial();
    }

    protected override void WindowOnForeground(Window window)
    {
        // Reacts only when this screen itself returns to the foreground.
        if(window.WindowId != WindowId.MatchPlayers)
            return;
        if (_playerInfo != null)
        {
            _playerInfo.RefreshInformation();
        }

        if (SkillsBadge != null)
        {
            SkillsBadge.Refresh();
        }

        if (PowerUpBadge != null)
        {
            PowerUpBadge.Refresh();
        }
    }

    private void OnPlayerDisplayed()
    {
        
        // Starts the cycle once. The counter resets, a new count is rolled, and the opponent
        // displayer renders synchronously with no spinner. Setting the opponent kit then triggers
        // the first opponent display.
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division && forward && !matchmakingSimulated)
        {
            opponentDisplayer.Enabled = true;
            currentSimulatedPlayer = 0;
            // For example, with bounds 3 and 6, the count is 3, 4 or 5. The bounds must be ordered
            // as min not greater than max.
            numberOfPlayersToSimulateMatchmaking = UnityEngine.Random.Range(minNumberOfPlayers, maxNumberOfPlayers);
            opponentDisplayer.EnableSpinner = false;
            opponentDisplayer.RenderAsync = false;
            if (opponentDisplayer != null)
            {
                opponentDisplayer.OnPlayerDisplayed += OpponentDisplayerOnOnPlayerDisplayed;
            }
            
            opponent.CPUClothes(Singleton<Blackboard>.Instance.OpponentKit);
        }
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division)
        {
            if (opponentDisplayer != null)
            {
                opponentDisplayer.OnPlayerDisplayed -= OpponentDisplayerOnOnPlayerDisplayed;
            }

            if (playerDisplayer != null)
            {
                playerDisplayer.OnPlayerDisplayed -= OnPlayerDisplayed;
            }
        }
        
        // The Blackboard may no longer be valid when the window hides, so unsubscribing from it is
        // guarded. Unsubscribe still runs, which resets skill tweaks on every hide.
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.OnPreUserPlayerChanged -= Unsubscribe;
            Singleton<Blackboard>.Instance.OnUserPlayerChanged -= Subscribe;
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= cpuPlayerLoader.LoadPowerUp;
        }
        Unsubscribe();
    }

    protected override void WindowHidden(Window window)
    {
        // Removing a handler that is not attached is a no-op in C#, so this runs in every mode.
        playerDisplayer.OnPlayerDisplayed -= OnPlayerDisplayed;
    }

    public void GoToPlayerConfiguration()
    {
        // Opens the Inventory window.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.Inventory);
    }

    public void GoToMatch()
    {
        // A locked kit blocks the match with a CANT_CONTINUE info popup. With enough consecutive
        // losses, reaching improveYourSkillsMessage or more, the improve-skills popup is shown
        // instead of the match.
        if (!player.isEquipmentLocked)
        {
            if (Singleton<Blackboard>.Instance.slot.ContinousLosedMatches >=
                Singleton<Blackboard>.Instance.config.serverDataSave.improveYourSkillsMessage)
            {
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.ImproveYourSkillsPopup);
            }
            else
            {
                // Reports the selected player, using the edited player's team in TeamChallenge and
                // the user team otherwise, before the game scene is queued and the match loader
                // opens.
                Singleton<SingletonAnalyticsManager>.Instance.DesignSelectedPlayer(
                    Singleton<Blackboard>.Instance.userPlayerSelectedID.ToString(),
                    Singleton<Blackboard>.Instance.gameMode.Equals(Blackboard.GameMode.TeamChallenge) ? Singleton<Blackboard>.Instance.EditorPlayer.TeamId : Singleton<Blackboard>.Instance.UserTeam.ID);
                Singleton<Blackboard>.Instance.sceneToLoad = Blackboard.Scene.Game;
                Singleton<SoundManager>.Instance.fadeOutMusic();
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchLoader);
            }           
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(new List<object>
            {
                Localization.Get("CANT_CONTINUE"),
                Localization.Get("OK")
            }));
        }
    }

    public void ShowPowerUpSelector()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup);
    }

    /// <summary>
    /// Only a locked kit opens the unlock popup. Kit 1 and kit 2 return early if already unlocked,
    /// and any other index is logged and ignored. The popup gets the localized text, the literal
    /// string for that kit, and the kit index. The slot must hold an entry for the team's ID, or
    /// the dictionary indexer throws.
    /// </summary>
    public void UnlockEquipmentForPlayer()
    {
        if (player.isEquipmentLocked)
        {
            List<object> _parameters = new List<object>(2);
            switch (Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID])
            {
                case 1:
                {
                    if (Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked)
                    {
                        return;
                    }
                    _parameters.Add(Localization.Get("UNLOCKSECONDCLOTHES"));
                    _parameters.Add("40");
                    break;
                }                   
                case 2:
                {
                    if (Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked)
                    {
                        return;
                    }
                    _parameters.Add(Localization.Get("UNLOCKTHIRDCLOTHES"));
                    _parameters.Add("20");
                    break;
                }
                default:
                {
                    Debug.LogError("ERROR: Equipment to unlock isn't selected, equipmentUnlockingPlayer: " + Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
                    return;
                }
            }
            _parameters.Add(Singleton<Blackboard>.Instance.slot.UserEquipation[Singleton<Blackboard>.Instance.UserTeam.ID]);
            WindowViewConfiguration configuration = new WindowViewConfiguration(_parameters);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockClothesPopup, configuration);
        }
    }

    /// <summary>
    /// Same flow as UnlockEquipmentForPlayer, but reads the CPU kit for the opponent team's ID.
    /// </summary>
    public void UnlockEquipmentForCpu()
    {
        if (opponent.isEquipmentLocked)
        {
            List<object> _parameters = new List<object>(2);
            switch (Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID])
            {
                case 1:
                {
                    if (Singleton<Blackboard>.Instance.slot.SecondEquipmentUnlocked)
                    {
                        return;
                    }
                    _parameters.Add(Localization.Get("UNLOCKSECONDCLOTHES"));
                    _parameters.Add("40");
                    break;
                }
                                        
                case 2:
                {
                    if (Singleton<Blackboard>.Instance.slot.ThirdEquipmentUnlocked)
                    {
                        return;
                    }
                    _parameters.Add(Localization.Get("UNLOCKTHIRDCLOTHES"));
                    _parameters.Add("20");
                    break;
                }
                default:
                {
                    Debug.LogError("ERROR: Equipment to unlock isn't selected, equipmentUnlockingPlayer: " + Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID]);
                    return;
                }                    
            }
            _parameters.Add(Singleton<Blackboard>.Instance.slot.CpuEquipation[Singleton<Blackboard>.Instance.OpponentTeam.ID]);
            WindowViewConfiguration configuration = new WindowViewConfiguration(_parameters);
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockClothesPopup, configuration);
        }
    }

    public void GoToTable()
    {
        // Only League and Tournament lead anywhere; any other mode does nothing.
        switch (Singleton<Blackboard>.Instance.gameMode)
        {
            case Blackboard.GameMode.League:
                Singleton<WindowManager>.Instance.NavigateTo(WindowId.LeagueTable);
                break;
            case Blackboard.GameMode.Tournament:
                GoToTournamentTable();
                break;
        }
    }

    private bool IsALeagueInProgress()
    {
        return (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League &&
               Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague.Count > 0);
    }

    private bool IsATournamentInProgress()
    {
        // The checks are joined with &&, so the count and null tests run before Groups[0] is
        // indexed. Reordering them could throw on an empty tournament.
        return (Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count > 0 &&
               Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0] != null &&
               Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].CurrentStage > 0 &&
               Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].teamDataInTheCurrentLeague != null &&
               Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[0].teamDataInTheCurrentLeague.Count > 0 &&
               Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament &&  Singleton<Blackboard>.Instance.slot.CurrentTournament.Active);
    }

    private void GoToTournamentTable()
    {
        // Phase 0 shows the previous league window; any later phase shows the tournament table.
        if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == 0)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.TournamentPreviousLeague);
        }
        else
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.TournamentTable);
        }
    }

    public void BackByEmblem()
    {
        // Goes back only when the history entry at index 1 is FriendlyTeamsSelection; otherwise it
        // does nothing.
        if (Singleton<WindowManager>.Instance.WindowHistory[1] == WindowId.FriendlyTeamsSelection)
        {
            Singleton<WindowManager>.Instance.Back();
        }
    }

    public void GoBack()
    {
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Survival)
        {
            // Survival asks for confirmation with the ExitingSurvival context instead of going
            // straight back.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,new WindowViewConfiguration(WindowContext.ExitingSurvival, new List<object>
            {
									Localization.Get("Survival"),
									Localization.Get("EXITINGSURVIVAL"),
									Localization.Get("YES"),
									Localization.Get("NO")
			}));
        }
        else
        {
            Singleton<WindowManager>.Instance.Back();
        }
    }
    
    private void OpponentDisplayerOnOnPlayerDisplayed()
    {
        // Each opponent display advances the counter. Random opponents are requested until the
        // counter reaches the target, then one drawn with the DivisionManager difficulty. The
        // display after that ends the cycle and releases input. Example with a count of 3: the 1st
        // and 2nd displays request random opponents, the 3rd requests the difficulty-based one,
        // and the 4th unlocks. With a count of 0, the first display unlocks at once.
        if (currentSimulatedPlayer < numberOfPlayersToSimulateMatchmaking && matchmakingSimulated == false)
        {
            currentSimulatedPlayer++;
            if (currentSimulatedPlayer < numberOfPlayersToSimulateMatchmaking)
            {
                StartCoroutine(GetNextSimulatedPlayer());
            }
            else
            {
                SkillSet skillSet = Singleton<DivisionManager>.Instance.GetOpponentDifficulty();
                StartCoroutine(GetNextSimulatedPlayer(skillSet));
            }
        }
        else
        {
            matchmakingSimulated = true;
            Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.SimulatingMatchmaking);
        }
    }
    
    IEnumerator GetNextSimulatedPlayer()
    {
        // Waits a random time between minWaitTime and maxWaitTime, then requests another opponent,
        // which leads to the next opponent display event.
        yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));
        Singleton<DivisionManager>.Instance.CurrentDivision.GetNextTeamAndPlayerOpponent();
    }

    /// <summary>
    /// The overload used for the final step passes the SkillSet, so the opponent the user actually
    /// faces matches the division difficulty.
    /// </summary>
    IEnumerator GetNextSimulatedPlayer(SkillSet skillSet)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(minWaitTime, maxWaitTime));
        Singleton<DivisionManager>.Instance.CurrentDivision.GetNextTeamAndPlayerOpponent(skillSet);
    }
    
}
