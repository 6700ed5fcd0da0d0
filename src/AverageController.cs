/*
 * Displays one skill average in a Text label, picked by two serialized choices: whose numbers
 * (user or opponent) and which kind (one player's extrapolated skill average or a team average).
 * OnEnable walks the side switch, then the origin switch, to attach the matching setter to
 * Blackboard events and call it once so the label is filled right away. OnDisable walks the same
 * two switches to detach the same handlers, so neither field may change while the component is
 * enabled. None on either field attaches nothing, and a value outside the enums throws
 * ArgumentOutOfRangeException.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class AverageController : MonoBehaviour
{
    public enum SkillsOrigin
    {
        None,
        IndividualPlayer,
        Team
    }
    
    public enum PlayerSide
    {
        None,
        User,
        Opponent
    }
    
    /// <summary>
    /// Chooses between a player's ExtrapolatedAverage and a team average; it is read on both enable
    /// and disable to pick which handlers to add and remove.
    /// </summary>
    [SerializeField]
	private SkillsOrigin teamOrPlayer;
    
    [SerializeField]
    private PlayerSide userOrCPU;
				
    /// <summary>
    /// Target label; when it is unassigned, subscriptions still happen but every setter returns
    /// without writing.
    /// </summary>
    [SerializeField]				
    private Text level;

    /// <summary>
    /// Subscribes on each enable and is paired with OnDisable, so toggling the object repeatedly
    /// does not pile up handlers.
    /// </summary>
    void OnEnable()
    {
        SubscribeToUserOrCPUChangedEvent();
    }

    private void SubscribeToUserOrCPUChangedEvent()
    {
        switch (userOrCPU)
        {
            case PlayerSide.None:
                break;
            case PlayerSide.User:
                SubscribeToUserTeamOrPlayerEvents();
                break;
            case PlayerSide.Opponent:
                SubscribeToCPUTeamOrPlayerEvents();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void SubscribeToCPUTeamOrPlayerEvents()
    {
        switch (teamOrPlayer)
        {
            case SkillsOrigin.None:
                break;
            case SkillsOrigin.IndividualPlayer:
                // Opponent handlers follow only the change event; unlike the user path, there is
                // no skills-updated listener here.
                Singleton<Blackboard>.Instance.OnOpponentPlayerChanged += SetCPUIndividualPlayerStats;
                // Immediate call so the label shows the current value instead of staying blank
                // until the first event.
                SetCPUIndividualPlayerStats();
                break;
            case SkillsOrigin.Team:
                Singleton<Blackboard>.Instance.OnOpponentTeamChanged += SetCPUTeamStats;
                SetCPUTeamStats();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void SubscribeToUserTeamOrPlayerEvents()
    {
        switch (teamOrPlayer)
        {
            case SkillsOrigin.None:
                break;
            case SkillsOrigin.IndividualPlayer:
                Singleton<Blackboard>.Instance.OnUserPlayerChanged += SetUserIndividualPlayerStats;
                // The user side also listens to OnUserSkillsUpdated, so a skill change on the same
                // player refreshes the label, not only a switch of player; this one is attached
                // with AddListener and must be detached with RemoveListener.
                Singleton<Blackboard>.Instance.OnUserSkillsUpdated.AddListener(SetUserIndividualPlayerStats);
                SetUserIndividualPlayerStats();
                break;
            case SkillsOrigin.Team:
                Singleton<Blackboard>.Instance.OnUserTeamChanged += SetUserTeamStats;
                Singleton<Blackboard>.Instance.OnUserSkillsUpdated.AddListener(SetUserTeamStats);
                SetUserTeamStats();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void UnsubscribeToUserOrCPUChangedEvent()
    {
        switch (userOrCPU)
        {
            case PlayerSide.None:
                break;
            case PlayerSide.User:
                UnsubscribeToUserTeamOrPlayerEvents();
                break;
            case PlayerSide.Opponent:
                UnsubscribeToCPUTeamOrPlayerEvents();
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void UnsubscribeToCPUTeamOrPlayerEvents()
    {
        switch (teamOrPlayer)
        {
            case SkillsOrigin.None:
                break;
            case SkillsOrigin.IndividualPlayer:
                // Detaching only while the Blackboard singleton is valid keeps OnDisable from
                // touching Instance when no valid Blackboard exists, such as during teardown.
                if (Singleton<Blackboard>.IsInstanceValid)
                {
                    Singleton<Blackboard>.Instance.OnOpponentPlayerChanged -= SetCPUIndividualPlayerStats;
                }
                break;
            case SkillsOrigin.Team:
                if (Singleton<Blackboard>.IsInstanceValid)
                {
                    Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= SetCPUTeamStats;
                }
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void UnsubscribeToUserTeamOrPlayerEvents()
    {
        switch (teamOrPlayer)
        {
            case SkillsOrigin.None:
                break;
            case SkillsOrigin.IndividualPlayer:
                if (Singleton<Blackboard>.IsInstanceValid)
                {
                    Singleton<Blackboard>.Instance.OnUserPlayerChanged -= SetUserIndividualPlayerStats;
                    Singleton<Blackboard>.Instance.OnUserSkillsUpdated.RemoveListener(SetUserIndividualPlayerStats);
                }
                break;
            case SkillsOrigin.Team:
                if (Singleton<Blackboard>.IsInstanceValid)
                {
                    Singleton<Blackboard>.Instance.OnUserTeamChanged -= SetUserTeamStats;
                    Singleton<Blackboard>.Instance.OnUserSkillsUpdated.RemoveListener(SetUserTeamStats);
                }
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    void OnDisable()
    {
        UnsubscribeToUserOrCPUChangedEvent();
    }

    public void SetUserIndividualPlayerStats()
    {
        if (level == null)
        {
            return;
        }
        // Reads the user player's ExtrapolatedAverage at call time; the value is not cached.
        level.text = Singleton<Blackboard>.Instance.UserPlayer.UserSkills.ExtrapolatedAverage.ToString();
    }
				
    public void SetCPUIndividualPlayerStats()
    {
        if (level == null)
        {
            return;
        }
        level.text = Singleton<Blackboard>.Instance.OpponentPlayer.CPUSkills.ExtrapolatedAverage.ToString();
    }
				
    public void SetUserTeamStats()
    {
        if (level == null)
        {
            return;
        }
        // The user team shows UserTeamAverage, while the opponent team below shows CPUTeamAverage.
        level.text = Singleton<Blackboard>.Instance.UserTeam.UserTeamAverage.ToString();
    }

    public void SetCPUTeamStats()
    {
        if (level == null)
        {
            return;
        }
        level.text = Singleton<Blackboard>.Instance.OpponentTeam.CPUTeamAverage.ToString();
    }
}
