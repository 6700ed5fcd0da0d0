/*
 * Automates a walk through the match flow. Whenever the window manager shows a window, this
 * component calls that window's own forward action, so the lobby, matchmaking, configuration,
 * gatcha, score and inventory screens advance by themselves. A shown match screen is ended after
 * five seconds with a preset result. Any window other than MatchGUI that drops to the background
 * is popped at once with Back(false). The handlers are attached to WindowManager events in Start,
 * so nothing happens before that.
 */
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.Utils;
using ElmeNex.BRALAFENGames.Utils.Api;
using ElmeNex.BRALAFENGames.Utils.Api.Messages;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Makes the match navigation faster
/// </summary>
public class FastForwardNavigation : WindowLogic
{
    public enum Results
    {
        Win,
        Lose,
        Draw
    }

    public bool Enabled;
    public List<WindowId> Windows;
    public Results MatchResult;

    private void Start()
    {
        // Attaching the WindowShown override to the manager's event makes it run for windows the
        // manager shows.
        Singleton<WindowManager>.Instance.OnWindowShown += WindowShown;
        Singleton<WindowManager>.Instance.OnVisibilityChanged += OnVisibilityChangedHandler;
    }

    protected override void WindowShown(Window window)
    {
        Debugger.LogInfo("Window shown: " + window.WindowId);
        switch (window.WindowId)
        {
            case WindowId.MatchGUI:
                // The match is ended from a coroutine, so the match screen stays up for the wait
                // in EndTheMatch.
                StartCoroutine(EndTheMatch());
                break;
            case WindowId.DivisionLobby:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as DivisionLobby).GoToNext();
                break;
            case WindowId.MatchPlayers:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as MatchPlayers).GoToPlayerConfiguration();
                break;
            case WindowId.PlayerConfiguration:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as PlayerConfiguration).GoToMatch();
                break;
            case WindowId.Gatcha:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as Gatcha).gatchaItem[0].GetItem();
                break;
            case WindowId.ScoreMenu:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as ScoreMenu).GoToNext();
                break;
            case WindowId.Inventory:
                (Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as InventoryLogic).GoToMatch();
                break;
        }
    }

    public void OnVisibilityChangedHandler(Window window, Window.WindowVisibility visibility)
    {
        switch (visibility)
        {
            case Window.WindowVisibility.Background:
                // MatchGUI is left in place when backgrounded, so the coroutine started for it can
                // still finish the match.
                if (window.WindowId != WindowId.MatchGUI)
                {
                    Singleton<WindowManager>.Instance.Back(false);
                }
                break;
        }
    }

    IEnumerator EndTheMatch()
    {
        // After the wait, MatchResult picks the score pair: Lose gives 0-1, Draw gives 1-1, and
        // anything else (Win) gives 2-1. timeLeft is zeroed only after both scores are written.
        yield return new WaitForSeconds(5);
		switch (MatchResult)
        {
            case Results.Lose:
                Singleton<GameManager>.Instance.userScore = 0;
                Singleton<GameManager>.Instance.cpuScore = 1;
                break;
            case Results.Draw:
                Singleton<GameManager>.Instance.userScore = 1;
                Singleton<GameManager>.Instance.cpuScore = 1;
                break;
            default:
                Singleton<GameManager>.Instance.userScore = 2;
                Singleton<GameManager>.Instance.cpuScore = 1;
                break;
        }
        Singleton<GameManager>.Instance.timeLeft = 0;
    }
}
