/*
 * Shows the challenges of the current opponent team, read from the Blackboard save slot. Before
 * showing, SetReward fills the reward amount, the counter text, the fill bar and the emblem. The
 * loop then labels every row. A completed challenge that was already shown jumps straight to the
 * unlocked animation. A newly completed one is marked Showed and gets a staggered unlock
 * coroutine, which updates the counter as its animation plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ChallengePopup : WindowLogic
{
    [SerializeField] private float delayToShow;

    [SerializeField] private Text                rewardText;
    [SerializeField] private Text                rewardCounterText;
    [SerializeField] private Image               rewardCounterBar;
    [SerializeField] private float               barFillTime;
    [SerializeField] private Image               emblem;
    [SerializeField] private List<GUIChallenge> challenges = new List<GUIChallenge>();

    protected override void WindowPreShow(Window window, bool forward)
    {
        var team = Singleton<Blackboard>.Instance.OpponentTeam.ID;
        // Counts only newly revealed challenges, so their delays are 0, delayToShow, 2×delayToShow
        // and so on, whatever their row index.
        var position = 0;

        SetReward();

        for (var i = 0; i < challenges.Count; i++)
        {
            // Rows match Constants.challenges and the slot's challenge list by index, so the
            // challenges list must not be longer than either of them.
            challenges[i].text.text = Localization.Get(Constants.challenges[i].KEY);
            if (Singleton<Blackboard>.Instance.slot.Challenges[team][i].Completed)
            {
                if (Singleton<Blackboard>.Instance.slot.Challenges[team][i].Showed)
                {
                    challenges[i].GetComponent<Animator>().SetBool("Unlocked", true);
                }
                else
                {
                    // Showed is set before StartCoroutine. The coroutine counts shown challenges
                    // before its first yield, during this call. Each new unlock therefore captures
                    // one more than the last: with 2 already shown out of 5 and 2 new ones,
                    // SetReward shows 2/5, then the unlocks show 3/5 and later 4/5.
                    Singleton<Blackboard>.Instance.slot.Challenges[team][i].Showed = true;
                    StartCoroutine(DelayAnimation(challenges[i], position++));
                }
            }
        }
    }

    private IEnumerator DelayAnimation(GUIChallenge guiChallenge, int position)
    {
        var slotChallenges =
            Singleton<Blackboard>.Instance.slot.Challenges[Singleton<Blackboard>.Instance.OpponentTeam.ID].ToList;
        var rewardTotal     = slotChallenges.Count;
        var rewardCompleted = slotChallenges.Count(challenge => challenge.Showed);

        // The counts above were taken before this wait, so each coroutine keeps the total from the
        // moment it started rather than the final one.
        yield return new WaitForSeconds(delayToShow * position);

        guiChallenge.Unlock();

        rewardCounterText.text = rewardCompleted + "/" + rewardTotal;

        // Tweens the bar from its current fill to the new ratio over barFillTime seconds, instead
        // of jumping as SetReward does.
        rewardCounterBar.DOFillAmount((float)rewardCompleted / (float)rewardTotal, barFillTime);
    }

    private void SetReward()
    {
        var slotChallenges =
            Singleton<Blackboard>.Instance.slot.Challenges[Singleton<Blackboard>.Instance.OpponentTeam.ID]
                .ToList;
        var rewardTotal     = slotChallenges.Count;
        var rewardCompleted = slotChallenges.Count(challenge => challenge.Showed);

        // The reward text depends on the opponent's group: GroupA gives 750, falling by 50 per
        // group to 400 for GroupH. Any group not listed also gives 400.
        switch (Singleton<Blackboard>.Instance.OpponentTeam.GetTeamGroup())
        {
            case TeamGroup.GroupA:
                rewardText.text = 750.ToString();
                break;
            case TeamGroup.GroupB:
                rewardText.text = 700.ToString();
                break;
            case TeamGroup.GroupC:
                rewardText.text = 650.ToString();
                break;
            case TeamGroup.GroupD:
                rewardText.text = 600.ToString();
                break;
            case TeamGroup.GroupE:
                rewardText.text = 550.ToString();
                break;
            case TeamGroup.GroupF:
                rewardText.text = 500.ToString();
                break;
            case TeamGroup.GroupG:
                rewardText.text = 450.ToString();
                break;
            case TeamGroup.GroupH:
            default:
                rewardText.text = 400.ToString();
                break;
        }

        rewardCounterText.text = rewardCompleted + "/" + rewardTotal;

        rewardCounterBar.fillAmount = (float)rewardCompleted / (float)rewardTotal;

        // Loads the flat emblem sprite from Resources using the team's stored path.
        emblem.sprite = Resources.Load<Sprite>(Singleton<Blackboard>.Instance.OpponentTeam.EmblemFlat.ResourcePath);
    }
}
