/*
 * Shows the player's division score in the main menu and opens the division scoreboard popup. The
 * score handler is attached to DivisionManager's OnScoreDisplayUpdated while the component is
 * enabled. OnEnable runs before Start, so the handler is already attached when Start calls
 * UpdateScoreCounter. ShowScoreboard passes the leaderboard id stored in Start to the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ElmeNex.Core.Utils;

/// <summary>
/// Layout controller for score in main menu.
/// </summary>
public class DivisionScore : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    private Text scoreCounter;

    [SerializeField]
    private string AndroidLeaderboardID;
    [SerializeField]
    private string iOSLeaderboardID;

    private string leaderboard;

    #endregion

    #region Lifecycle
    
    private void OnEnable()
    {
        if (DivisionManager.Instance != null)
        {
            DivisionManager.Instance.OnScoreDisplayUpdated += UpdateScore;
        }
    }

    private void OnDisable()
    {
        if (DivisionManager.IsInstanceValid)
        {
            DivisionManager.Instance.OnScoreDisplayUpdated -= UpdateScore;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that OnDisable already removed does nothing, so this repeat is
        // harmless.
        if (DivisionManager.IsInstanceValid)
        {
            DivisionManager.Instance.OnScoreDisplayUpdated -= UpdateScore;
        }
    }

    private void Start()
    {
        LoadLeaderboardID();
        DivisionManager.Instance.UpdateScoreCounter();
    }

    #endregion

    #region Private methods   

    private void LoadLeaderboardID()
    {
        leaderboard = AndroidLeaderboardID;
    }

    private void UpdateScore(int score)
    {
        // The null check lets the component run when no counter Text is assigned.
        if (scoreCounter != null)
        {
            scoreCounter.text = score.ToString();
        }
    }

    #endregion
    #region Public methods

    public void ShowScoreboard()
    {
        // The leaderboard id is the only item in the list. It is null if ShowScoreboard runs
        // before Start.
        var viewConfiguration = new WindowViewConfiguration(new List<object>() { leaderboard });
        WindowManager.Instance.NavigateTo(WindowId.DivisionScoreboardPopup, viewConfiguration);
    }

    #endregion
}
