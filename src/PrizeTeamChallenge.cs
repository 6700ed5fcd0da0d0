/*
 * Shows the result of a team challenge and, on a win, moves the user's player into the opponent
 * team. WindowPreShow reads the win flag from the Blackboard slot into hasWon and plays a jingle,
 * and on a win it also performs the team switch and save. It then places the player and winner
 * models, sets the emblem and label, starts an animation and renders the player. GoToNext later
 * reads hasWon and the DivisionManager join flag to choose the next window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using ElmeNex.Core.Utils;
using System.Collections.Generic;


public class PrizeTeamChallenge : WindowLogic
{
    [SerializeField] private GameObject player;
    [SerializeField] private PlayerRenderer playerRenderer;
    [SerializeField] private Animator playerAnimator;

    [SerializeField] private GameObject winner;

    [SerializeField] private GameObject arch;
    [SerializeField] private List<GameObject> spotlights;

    [Space(5)]
    [SerializeField] private Transform winPos;
    [SerializeField] private Transform losePos;
    [SerializeField] private Transform winPodiumPos;
    [SerializeField] private Transform losePodiumPos;

    [Space(5)]
    [SerializeField] private Image emblem;
    [SerializeField] private PlayerLoader playerLoader;
    [SerializeField] private Text bottomLabel;

    /// <summary>
    /// Cached in WindowPreShow; LoadUI, LaunchPlayerAnimation and GoToNext all read it, so it holds
    /// the last shown result.
    /// </summary>
    private bool hasWon;

    protected override void WindowPreShow(Window window, bool forward)
    {
        hasWon = Blackboard.Instance.slot.TeamChallengeWon;
        
        if(hasWon)
        {
            Singleton<SoundManager>.Instance.playSfx("Jingle_Win");
            // The team switch runs before LoadUI, which reads the emblem through the player's
            // TeamId afterwards.
            EditorPlayerJoinsTeam();
        }
        else
        {
            Singleton<SoundManager>.Instance.playSfx("Jingle_Lose");
        }

        LoadUI();
        LaunchPlayerAnimation();
        playerRenderer.Render(Singleton<Blackboard>.Instance.UserPlayer.GetPartsToRender(0, Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase), true, true);
       
    }

    private void LoadUI()
    {
        if(hasWon)
        {
            // Reparenting and then zeroing localPosition snaps the player onto the win anchor; the
            // winner model goes to its podium anchor the same way.
            player.transform.parent = winPos;
            player.transform.localPosition = Vector3.zero;

            winner.transform.parent = winPodiumPos;
            winner.transform.localPosition = Vector3.zero;

            arch.SetActive(true);
            foreach(var spotlight in spotlights)
            {
                spotlight.SetActive(true);
            }

            // On a win the emblem comes from the database team matching the user player's TeamId,
            // read after EditorPlayerJoinsTeam has run.
            var emblemPath = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId).EmblemRound.ResourcePath;
            emblem.sprite = Resources.Load<Sprite>(emblemPath);

            bottomLabel.text = Localization.Get("TEAM_CHALLENGE_WON");
            // In both branches, the XXX placeholder in the localized text is replaced with the
            // opponent team's name.
            bottomLabel.text = bottomLabel.text.Replace("XXX", Blackboard.Instance.OpponentTeam.Name);
        }
        else
        {
            player.transform.parent = losePos;
            player.transform.localPosition = Vector3.zero;

            winner.transform.parent = losePodiumPos;
            winner.transform.localPosition = Vector3.zero;

            arch.SetActive(false);
            foreach(var spotlight in spotlights)
            {
                spotlight.SetActive(false);
            }

            // On a loss the opponent's emblem is shown instead.
            string imgPath = Blackboard.Instance.OpponentTeam.EmblemRound.ResourcePath;
            emblem.sprite = (Sprite) Resources.Load(imgPath, typeof(Sprite));

            bottomLabel.text = Localization.Get("TEAM_CHALLENGE_LOSE");
            bottomLabel.text = bottomLabel.text.Replace("XXX", Blackboard.Instance.OpponentTeam.Name);
        }
    }

    private void LaunchPlayerAnimation()
    {
        if(hasWon)
        {
            // Index is 1 to 3 and picks win01, win04 or win05; each case first moves the win
            // anchor to a local y of -60.
            int index = UnityEngine.Random.Range(1, 4);
            switch (index)
            {
                case 1:
                    winPos.localPosition = new Vector3(winPos.localPosition.x, -60f, winPos.localPosition.z); 
                    playerAnimator.Play("Base Layer.Playerstandar_win01");
                    break;
                case 2:
                    winPos.localPosition = new Vector3(winPos.localPosition.x, -60f, winPos.localPosition.z); 
                    playerAnimator.Play("Base Layer.Playerstandar_win04");
                    break;
                case 3:
                    winPos.localPosition = new Vector3(winPos.localPosition.x, -60f, winPos.localPosition.z); 
                    playerAnimator.Play("Base Layer.Playerstandar_win05");
                    break;
                default:
                    winPos.localPosition = new Vector3(winPos.localPosition.x, -60f, winPos.localPosition.z); 
                    playerAnimator.Play("Base Layer.Playerstandar_win01");
                    break;    
            }
        }
        else
        {
            playerAnimator.Play("Base Layer.Playerstandar_loser01");
        }
    }

    /// <summary>
    /// Order matters here. The player is removed from the old team and added to the opponent team;
    /// UserTeam is then looked up again by the player's TeamId, and the saved parts entry with the
    /// same ID gets that TeamId. Only then are players reloaded and the slot saved.
    /// </summary>
    private void EditorPlayerJoinsTeam()
    {
        // Make Player Join the Opponent Team
        Blackboard.Instance.UserTeam.RemovePlayer(Blackboard.Instance.UserPlayer.ID);
        Blackboard.Instance.OpponentTeam.AddPlayer(Blackboard.Instance.UserPlayer, true);

        Blackboard.Instance.UserTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId);
        
        // FirstOrDefault returns null when no saved parts entry has the player's ID, in which case
        // nothing is updated.
        var playerParts = Blackboard.Instance.slot.PlayerModelDynamicPartsList.FirstOrDefault(player => player.ID == Blackboard.Instance.UserPlayer.ID);
        if(playerParts != null)
        {
            playerParts.TeamID = Blackboard.Instance.UserPlayer.TeamId;
        }

        Singleton<SingletonAnalyticsManager>.Instance.DesignSlotSave("EditorPlayerJoinsTeam");
        Blackboard.Instance.LoadPlayersInfo();
        Blackboard.Instance.Save(2);

    }

    public void GoToNext()
    {
        // While a join is in progress, a win goes to the division lobby and clears the join flag,
        // and a loss returns to the team challenge with the flag still set. Otherwise it goes to
        // the main window.
        if(Singleton<DivisionManager>.Instance.UserIsTryingToJoinATeam)
        {
            if(hasWon)
            {
                WindowManager.Instance.NavigateTo(WindowId.DivisionLobby);
                Singleton<DivisionManager>.Instance.UserIsTryingToJoinATeam = false;
            }
            else
            {
                WindowManager.Instance.NavigateTo(WindowId.TeamChallenge);
            }
        }
        else
        {
            WindowManager.Instance.NavigateTo(WindowId.Main);
        }
    }
}
