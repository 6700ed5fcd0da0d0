/*
 * Shows the emblem sprite and name of either the user's team or the opponent's team. It shows
 * team-selection buttons only in modes where that team can be changed. On enable it picks a layout
 * from the game mode, sets the buttons, and loads the current team from Blackboard. It then
 * subscribes to Blackboard's change events so the emblem reloads. OnDisable removes the same
 * handlers under the same conditions.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine.UI;

/// <summary>
/// Layout controller for team emblem.
/// </summary>
public class EmblemLayoutController : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    private GameObject WithAverage;
    [SerializeField]
    private GameObject WithoutAverage;

    [SerializeField]
    private Image WithAverageImage;
    [SerializeField]
    private Image WithoutAverageImage;

    [SerializeField]
    private Text TeamName;

    public bool passive = false;
    public bool isOpponent;
    public bool flatEmblem;

    public List<GameObject> teamSelectionButtons;

    private Image _emblem;

    #endregion

    #region Private methods

    /// <summary>
    /// Exactly one layout is active, and _emblem points at the Image inside it, so later loads draw
    /// into the visible layout.
    /// </summary>
    private void Init(bool withAverage)
    {
        WithAverage.SetActive(withAverage);
        WithoutAverage.SetActive(!withAverage);
        _emblem = withAverage ? WithAverageImage : WithoutAverageImage;
    }

    #endregion

    #region Lifecycle

    public void OnEnable()
    {
        // Every mode except Friendly gets the with-average layout. Init must run before the load
        // because the load writes to _emblem.
        Init(Blackboard.Instance.gameMode != Blackboard.GameMode.Friendly);
        ConfigureSelectionButtons();
        LoadSelectedUserOpponentTeam();

        if (!isOpponent)
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserTeamChanged += LoadSelectedUserOpponentTeam;

            // Passive emblems also reload when the user's player changes.
            if (passive && Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserPlayerChanged += LoadSelectedUserOpponentTeam;
        }
        else
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnOpponentTeamChanged += LoadSelectedUserOpponentTeam;
        }
    }

    private void OnDisable()
    {
        if (!isOpponent)
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserTeamChanged -= LoadSelectedUserOpponentTeam;

            if (passive && Blackboard.IsInstanceValid)
                Blackboard.Instance.OnUserPlayerChanged -= LoadSelectedUserOpponentTeam;
        }
        else
        {
            if (Blackboard.IsInstanceValid)
                Blackboard.Instance.OnOpponentTeamChanged -= LoadSelectedUserOpponentTeam;
        }
    }

    #endregion

    #region Public methods

    private void ConfigureSelectionButtons()
    {
        // && binds tighter than ||. PVP shows the buttons on both sides, while Survival and Events
        // show them only on the user's emblem. For example, Survival with isOpponent true gives
        // false.
        var active = 
            Blackboard.Instance.gameMode == Blackboard.GameMode.PVP || 
            Blackboard.Instance.gameMode == Blackboard.GameMode.Survival && !isOpponent ||
            Blackboard.Instance.gameMode == Blackboard.GameMode.Events && !isOpponent;

        foreach (var button in teamSelectionButtons)
        {
            button.SetActive(active);
        }
    }

    public void LoadSelectedUserOpponentTeam()
    {
        var emblemFilename = string.Empty;
        var team = isOpponent ? Blackboard.Instance.OpponentTeam : Blackboard.Instance.UserTeam;
        emblemFilename = flatEmblem ? team.EmblemFlat.ResourcePath : team.EmblemRound.ResourcePath;
        // Resources.Load returns null when no sprite exists at that path, which clears the emblem.
        _emblem.sprite = (Sprite)Resources.Load(emblemFilename, typeof(Sprite));
        TeamName.text = team.Name;
    }

    #endregion
}
