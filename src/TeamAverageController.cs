/*
 * Shows a team emblem and average in one of three modes. IsCPU shows the opponent team,
 * CareerPlayer mode shows the user team's CPUTeamAverage, and otherwise the view shows the user
 * team's UserTeamAverage. Configure reapplies the chosen mode on every window pre-show, while
 * event handlers keep it current in between. OnDisable repeats the same mode checks to detach, so
 * IsCPU and the game mode must not change while the component is enabled.
 */
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Game.Enums;
using UnityEngine;
using UnityEngine.UI;

public class TeamAverageController : MonoBehaviour
{
    public Image Emblem;
    public Text Average;
    public bool IsCPU;
    public bool RefreshOnPlayerChange;

    void OnEnable()
    {
        Singleton<WindowManager>.Instance.OnWindowPreShow += Configure;
        if (IsCPU)
        {
            // The opponent average refreshes on an opponent player change; no opponent team event
            // is watched here.
            Singleton<Blackboard>.Instance.OnOpponentPlayerChanged += UpdateCpuTeamAverage;
        }
        else if (Singleton<Blackboard>.Instance.gameMode == GameMode.CareerPlayer)
        {
            // Career mode fills the view once on enable and attaches no Blackboard handler,
            // relying on Configure for later refreshes.
            Emblem.sprite = Resources.Load<Sprite>(Singleton<Blackboard>.Instance.UserTeam.EmblemRound.ResourcePath);
            Average.text = Singleton<Blackboard>.Instance.UserTeam.CPUTeamAverage.ToString();
        }
        else
        {
            Singleton<Blackboard>.Instance.OnUserSkillsUpdated.AddListener(UpdateUserTeamAverage);
            if (RefreshOnPlayerChange)
            {
                Singleton<Blackboard>.Instance.OnUserTeamChanged += UpdateUserTeamAverage;
            }
        }
    }
    
    void OnDisable()
    {
        if (Singleton<WindowManager>.IsInstanceValid)
        {
            Singleton<WindowManager>.Instance.OnWindowPreShow -= Configure;
        }
			
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            if (IsCPU)
            {
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged -= UpdateCpuTeamAverage;
            }
            else if (Singleton<Blackboard>.Instance.gameMode != GameMode.CareerPlayer)
            {
                Singleton<Blackboard>.Instance.OnUserSkillsUpdated.RemoveListener(UpdateUserTeamAverage);
                if (RefreshOnPlayerChange)
                {
                    Singleton<Blackboard>.Instance.OnUserTeamChanged -= UpdateUserTeamAverage;
                }
            }
        }
    }
    
    /// <summary>
    /// The window and direction arguments are ignored; any window about to show triggers a refresh.
    /// </summary>
    private void Configure(Window window, bool forward)
    {
        if (IsCPU)
        {
            UpdateCpuTeamAverage();
        }
        else if (Singleton<Blackboard>.Instance.gameMode == GameMode.CareerPlayer)
        {
            Emblem.sprite = Resources.Load<Sprite>(Singleton<Blackboard>.Instance.UserTeam.EmblemRound.ResourcePath);
            Average.text = Singleton<Blackboard>.Instance.UserTeam.CPUTeamAverage.ToString();
        }
        else
        {
            UpdateUserTeamAverage();
        }
    }

    private void UpdateUserTeamAverage()
    {
        // The emblem is loaded from Resources on each refresh; a path that finds nothing yields
        // null and clears the sprite.
        Emblem.sprite = Resources.Load<Sprite>(Singleton<Blackboard>.Instance.UserTeam.EmblemRound.ResourcePath);
        Average.text = Singleton<Blackboard>.Instance.UserTeam.UserTeamAverage.ToString();
    }

    private void UpdateCpuTeamAverage()
    {
        Emblem.sprite = Resources.Load<Sprite>(Singleton<Blackboard>.Instance.OpponentTeam.EmblemRound.ResourcePath);
        Average.text = Singleton<Blackboard>.Instance.OpponentTeam.CPUTeamAverage.ToString();
    }
}
