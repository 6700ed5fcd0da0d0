/*
 * Shows either the user's or the opponent's team name and emblem and keeps it current. On each
 * enable it hides the team selection buttons in the division lobby, loads the team once, and
 * subscribes the loader to the Blackboard change event for its side. A passive user panel also
 * reloads when the user's player changes. OnDisable removes exactly the handlers that OnEnable
 * added, so isOpponent and passive must not change while the panel is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ElmeNex.Core.Utils;

public class GUITeamInfo : MonoBehaviour
{
    public bool passive = false;
    public bool isOpponent = false;
    public Image emblem;
    /// <summary>
    /// When true, the flat emblem art is used instead of the round one.
    /// </summary>
    public bool flatEmblem;
    public Text name;
    public GameObject rating;
    public List<GameObject> teamSelectionButtons;

    public void OnEnable()
    {
        this.ConfigureSelectionButtons();
        this.LoadSelectedUserOpponentTeam();

        if (!this.isOpponent)
        {
            if (Singleton<Blackboard>.IsInstanceValid) {
                Singleton<Blackboard>.Instance.OnUserTeamChanged += this.LoadSelectedUserOpponentTeam;
            }

            if (this.passive && Singleton<Blackboard>.IsInstanceValid) {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged += this.LoadSelectedUserOpponentTeam;
            }
        }
        else if (Singleton<Blackboard>.IsInstanceValid) {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged += this.LoadSelectedUserOpponentTeam;
        }
    }

    // Class Methods
    private void OnDisable()
    {
        if (!this.isOpponent)
        {
            if (Singleton<Blackboard>.IsInstanceValid) {
                Singleton<Blackboard>.Instance.OnUserTeamChanged -= this.LoadSelectedUserOpponentTeam;
            }

            if (this.passive && Singleton<Blackboard>.IsInstanceValid) {
                Singleton<Blackboard>.Instance.OnUserPlayerChanged -= this.LoadSelectedUserOpponentTeam;
            }
        }
        else if (Singleton<Blackboard>.IsInstanceValid) {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= this.LoadSelectedUserOpponentTeam;
        }
    }

    void ConfigureSelectionButtons()
    {
        // Read only on enable, so a window change while the panel stays enabled does not update
        // the buttons.
        bool isSelectionVisible = (Singleton<WindowManager>.Instance.CurrentWindow.WindowId != WindowId.DivisionLobby);
        foreach (GameObject selectionButton in this.teamSelectionButtons)
        {
            selectionButton.SetActive(isSelectionVisible);
        }
    }

    public void LoadSelectedUserOpponentTeam()
    {
        string spritePath = string.Empty;
        // isOpponent picks which Blackboard team is read, and the same flag chose which change
        // event was subscribed.
        TeamModel team = (isOpponent ? Singleton<Blackboard>.Instance.OpponentTeam : Singleton<Blackboard>.Instance.UserTeam);
        
        if(this.name != null)
            this.name.text = team.Name;

        if (!this.flatEmblem)
        {
            spritePath = team.EmblemRound.ResourcePath;
        }
        else
        {
            spritePath = team.EmblemFlat.ResourcePath;
        }

        if (this.rating != null)
        {
            // The rating object is only ever switched on here, never hidden.
            this.rating.SetActive(true);        
        }

        // Resources.Load returns null when nothing is found at the path, which leaves the image
        // with no sprite.
        this.emblem.sprite = (Sprite)Resources.Load(spritePath, typeof(Sprite));
    }
}
