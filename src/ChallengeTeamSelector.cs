/*
 * Shows one team's round emblem as a challenge option, disabling the button when it is the user
 * player's own team; Select makes that team the opponent, marks the team challenge won and opens
 * the prize window.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeTeamSelector : EmblemFather
{
    [SerializeField] public Button button;
    [SerializeField] private Image image;

    /// <summary>
    /// Kept by SetView for Select, so SetView must run before Select.
    /// </summary>
    private string ID;

    public void SetView(TeamModel teamModel)
    {
        ID = teamModel.ID;
        image.sprite = Resources.Load<Sprite>(teamModel.EmblemRound.ResourcePath);
        if (Blackboard.Instance.UserPlayer.TeamId == ID)
            button.interactable = false;
        else
            button.interactable = true;
    }

    public void Select()
    {
        Blackboard.Instance.OpponentTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(ID);
        Blackboard.Instance.slot.TeamChallengeWon = true;
        WindowManager.Instance.NavigateTo(WindowId.PrizeTeamChallenge, null);
    }
}
