/*
 * Shows how many challenges against the current opponent team are completed, as a count out of six
 * with a bronze, silver or gold sprite. Awake refreshes the slot's challenge data first. The count
 * is then recomputed at Awake and Start and on every opponent team change, until OnDisable or
 * OnDestroy detaches the handler.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ButtonAchievements : MonoBehaviour
{
    public Text text;
    public Image image;
    public Sprite gold;
    public Sprite silver;
    public Sprite bronze;

    private void Awake()
    {
        Singleton<Blackboard>.Instance.slot.UpdateChallenges();
        
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged += UpdateInfo;
        }
        
        UpdateInfo();
    }
    
    void Start()
    {
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged += UpdateInfo;
        }
        UpdateInfo();
    }

    private void OnDisable()
    {
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= UpdateInfo;
        }
    }
    
    void OnDestroy()
    {
        if (Singleton<Blackboard>.IsInstanceValid)
        {
            Singleton<Blackboard>.Instance.OnOpponentTeamChanged -= UpdateInfo;
        }
    }

    private void UpdateInfo()
    {
        string teamId = Singleton<Blackboard>.Instance.OpponentTeam.ID;

        // A null or empty team ID leaves the previous text and sprite in place, as does a team
        // with no challenge entry.
        if(teamId == null || teamId == string.Empty)
            return;

        if (Singleton<Blackboard>.Instance.slot.Challenges.ContainsKey(teamId))
        {
            List<Challenge> challenges = Singleton<Blackboard>.Instance.slot.Challenges[teamId].ToList;
            int completedChallenges = 0;

            foreach (var challenge in challenges)
            {
                if(challenge.Completed)
                    completedChallenges ++;
            }

            // The denominator is fixed at six, whatever the list length.
            text.text = completedChallenges + "/6";
        
            // Zero to two completed gives bronze, three to five gives silver, and six or more
            // gives gold; for example, 4 completed shows "4/6" with silver.
            if(completedChallenges <= 2)
                image.sprite = bronze;
            else if(completedChallenges <= 5)
                image.sprite = silver;
            else 
                image.sprite = gold;
        }
    }

    public void ShowChallenges()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.ChallengePopup);
    }
}
