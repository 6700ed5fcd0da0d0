/*
 * Backs a yes/no popup whose meaning comes from the window configuration's context. The accept and
 * cancel buttons only record the answer and close the popup. The work runs after the popup is
 * hidden, when the context picks a handler: continue or restart a league or tournament, report an
 * advertisement answer, start a suggested purchase, go back from survival, or quit the app. Both
 * flags are cleared afterwards.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core;
using ElmeNex.Core.Utils;
using DebugTools;
using UnityEngine;
using System;
#endregion

/// <summary>
/// Yes or no popup logic.
/// </summary>
public class YesOrNoPopupLogic : WindowLogic
{
    /// <summary>
    /// answered tells a button press apart from any other way of closing; accepted means something
    /// only while answered is true.
    /// </summary>
    private bool answered = false;
    private bool accepted = false;

    /// <summary>
    /// Accepts the question.
    /// </summary>
    public void AcceptQuestion()
    {
        accepted = true;
        answered = true;
        // Nothing is acted on here; the answer is handled in WindowHidden after this Back call
        // hides the popup, so handlers that navigate run once the popup is gone.
        Singleton<WindowManager>.Instance.Back(false);
    }
    
    /// <summary>
    /// Cancels the question.
    /// </summary>
    public void CancelQuestion()
    {
        accepted = false;
        answered = true;
        Singleton<WindowManager>.Instance.Back(false);
    }

    /// <summary>
    /// Window hidden.
    /// </summary>
    /// <param name="window">Window.</param>
    protected override void WindowHidden(Window window)
    {
        // If the popup closes without a button press, answered stays false and every handler is
        // skipped.
        if (!answered)
            return;

        switch (Window.WindowViewConfigurator.Configuration.Context)
        {
            case WindowContext.ContinueLeague:
                ManageLeague();
                break;
            case WindowContext.ContinueTournament:
                ManageTournament();
                break;
            case WindowContext.BRIBERIXAdvertisement:
                ManageBRIBERIXAdvertisement();
                break;
            case WindowContext.SuggestGemsPurchase:
                ManageGemsPurchase();
                break;
            case WindowContext.ExitingSurvival:
                ManageExitingSurvival();
                break;
            case WindowContext.AndroidExitApp:
                ManageExitApp();
                break;
            case WindowContext.HeadSoccerHeroesButton:
                ManageGoToSoccerHeroes();
                break;
            default:
                break;
        }
        // The flags are reset after the handler, so this logic instance starts clean the next time
        // the popup is shown.
        answered = false;
        accepted = false;
    }

    private void ManageGoToSoccerHeroes()
    {
        if (!answered)
            return;

        if (!accepted)
            return;               
    }
    
    private void ManageExitApp()
    {
        if (answered && accepted)
            Application.Quit();
    }

    /// <summary>
    /// Manages the exiting survival.
    /// </summary>
    private void ManageExitingSurvival()
    {
        // Accepting leaves survival with a second Back call, made after the popup itself has
        // already been hidden.
        if (answered && accepted)
            Singleton<WindowManager>.Instance.Back(false);
    }


    /// <summary>
    /// Yes continues the saved tournament; no abandons it and sends the player to team selection to
    /// start a new one.
    /// </summary>
    private void ManageTournament()
    {
        if (accepted)
        {
            ContinueTournament();
        }
        else
        {
            NewTournament();
        }
    }

    private void ManageLeague()
    {
        if (accepted)
        {
            ContinueLeague();
        }
        else
        {
            NewLeague();
        }
    }

    private void NewLeague()
    {
        // The saved league is marked inactive before the player is sent to team selection.
        Singleton<Blackboard>.Instance.slot.CurrentLeague.Active = false;
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
    }

    private void NewTournament()
    {
        Singleton<Blackboard>.Instance.slot.CurrentTournament.Active = false;
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.TeamAndPlayerSelection);
    }

    private void ContinueLeague()
    {
        // The league counts as finished when CurrentStage equals the number of stages, so stage 10
        // of 10 goes to the prize window. Otherwise a new match is generated, and the user's next
        // match is stored in the slot before the match screen opens.
        if (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active
            && Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
        }
        else
        {
            Singleton<Blackboard>.Instance.competitionManager.GetNewLeagueMatch(Singleton<Blackboard>.Instance.slot.CurrentLeague);
            Singleton<Blackboard>.Instance.slot.CurrentLeagueMatch = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetNextMatchForUser();
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
        }
    }

    private void ContinueTournament()
    {
        // A tournament whose phase is Ended goes to the prize window; otherwise the same generate,
        // store and open sequence is used as for leagues.
        if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Active
            && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
        }
        else
        {
            Singleton<Blackboard>.Instance.competitionManager.GetNewTournamentMatch();
            Singleton<Blackboard>.Instance.slot.CurrentTournamentMatch = Singleton<Blackboard>.Instance.slot.CurrentTournament.GetNextMatchForUser();
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
        }
    }

    private void ManageBRIBERIXAdvertisement()
    {
        if(accepted)
        {
            // Only a yes is reported, using the key taken from the server save data in the config.
            Singleton<SingletonAnalyticsManager>.Instance.SendBRIBERIXAdvertisement(true, Singleton<Blackboard>.Instance.config.serverDataSave.BRIBERIXAdvertisingAnalyticsKey);
        }
    }

    /// <summary>
    /// Manages the gems purchase.
    /// </summary>
    private void ManageGemsPurchase()
    {
        if (accepted)
        {
            // A yes starts the suggested in-app purchase; a no does nothing.
            Singleton<SingletonInAppManager>.Instance.PurchaseSuggestedIAP();
        }
    }
}
