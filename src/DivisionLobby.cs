/*
 * Runs the division lobby screen. Each time it opens, it switches the session to division mode,
 * and on forward entry it draws the next opponent before drawing the progression bar. When the
 * lobby is reached going forward from a window other than Main, the bar is first set at the
 * previous position and then animated to the current one once the window is shown. It also shows
 * the division tutorial popup once, may enable the skill tutorial, and refreshes the player info
 * and the unseen badge.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using ElmeNex.BRALAFENGames.Logic.Division;
using UnityEngine;

public class DivisionLobby : WindowLogic
{
    /// <summary>
    /// Saved in WindowPreShow so that WindowShown, which gets no direction argument, can repeat the
    /// same animate-or-not decision.
    /// </summary>
    private bool forwardNavigation;
    [SerializeField] private DivisionProgression divisionProgression;
    [SerializeField] private PlayerRenderer playerRenderer;
    [SerializeField] private BadgeManager unseenBadge;
    [SerializeField] private GUIPlayerInfo _playerInfo;

    public PlayerLoader player;

    public void GoToNext()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
    }

    public void GoToSkills()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PlayerConfiguration);
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        Singleton<Blackboard>.Instance.gameMode = Blackboard.GameMode.Division;
        
        forwardNavigation = forward;
        
        // Only forward entry draws a new opponent, so coming back to the lobby keeps the current
        // pairing.
        if (forward)
        {
            Singleton<DivisionManager>.Instance.CurrentDivision.GetNextTeamAndPlayerOpponent();
        }

        // Setting the bar at PreviousPosition here is what lets WindowShown animate from previous
        // to current. This condition must stay identical to the one in WindowShown, or the bar
        // would jump or animate from the wrong place.
        if (forwardNavigation && Singleton<WindowManager>.Instance.WindowHistory[1] != WindowId.Main)
        {
            divisionProgression.SetView(Singleton<DivisionManager>.Instance.CurrentDivision.Length,
                Singleton<DivisionManager>.Instance.CurrentDivision.PreviousPosition,
                Singleton<DivisionManager>.Instance.CurrentDivision.CanDescend);
        }
        else
        {
            divisionProgression.SetView(Singleton<DivisionManager>.Instance.CurrentDivision.Length,
                Singleton<DivisionManager>.Instance.CurrentDivision.CurrentPosition,
                Singleton<DivisionManager>.Instance.CurrentDivision.CanDescend);
        }

        if (_playerInfo != null)
        {
            _playerInfo.RefreshInformation();
        }

        if (unseenBadge != null)
        {
            unseenBadge.Init();
            unseenBadge.Refresh();
        }
    }

    protected override void WindowShown(Window window)
    {
        if (forwardNavigation && Singleton<WindowManager>.Instance.WindowHistory[1] != WindowId.Main)
        {
            divisionProgression.AnimatePosition(Singleton<DivisionManager>.Instance.CurrentDivision.PreviousPosition, Singleton<DivisionManager>.Instance.CurrentDivision.CurrentPosition, Singleton<DivisionManager>.Instance.CurrentDivision.Length);
        }

        if (Singleton<DivisionManager>.Instance.FirstTimePlayingDivisionsMode && !Singleton<Blackboard>.Instance.slot.DivisionsTutorialShown)
        {
            // The flag is written to the slot before navigating, so the popup appears at most once
            // for that slot.
            Singleton<Blackboard>.Instance.slot.DivisionsTutorialShown = true;
            ShowInfo();
        }
        
        // The skill tutorial is enabled only if tutorials are on in the server config, the skill
        // tutorial is not yet completed, the mode is not TeamChallenge, and a
        // DivisionLobbyViewConfigurator sits on the same GameObject.
        if(!Singleton<Blackboard>.Instance.config.serverDataSave.TutorialEnabled)
            return;
        if(Singleton<Blackboard>.Instance.slot.SkillImprovementTutorialCompleted)
            return;
        if(Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge)
            return;
        DivisionLobbyViewConfigurator _configurator = this.GetComponent<DivisionLobbyViewConfigurator>();
        if(_configurator == null)
            return;
        _configurator.EnableTutorial();
    }

    protected override void WindowOnForeground(Window window)
    {
        if (_playerInfo != null)
        {
            _playerInfo.RefreshInformation();
        }

        // Init runs only in WindowPreShow; coming back to the foreground only refreshes the badge.
        if (unseenBadge == null)
            return;
        unseenBadge.Refresh();
    }

    public void ShowInfo()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.DivisionModeTutorialPopup);
    }
}
