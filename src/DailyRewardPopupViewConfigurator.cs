/*
 * The standard daily reward view. It converts the zero-based day parameter to a one-based day,
 * stores day minus one on the popup logic and sets the video button logo. It then gives every card
 * its data and one of four states relative to the clamped current day.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardPopupViewConfigurator : WindowViewConfigurator
{
    [SerializeField] private Image                        videoButtonLogo;
    [SerializeField] private List<GUIDailyReward> dailyRewards = new List<GUIDailyReward>();
    [SerializeField] private List<Sprite>         iconsBig     = new List<Sprite>();
    [SerializeField] private List<Sprite>         iconsSmall   = new List<Sprite>();

    private void SetDailyRewardToDay(int day)
    {
        var logic = Window.WindowLogic as DailyRewardPopup;
        if(logic != null)
        {
            logic.currentDay = day - 1;
        }

        // Uses the day before clamping, so the day must lie within 1..iconsBig.Count.
        videoButtonLogo.sprite = iconsBig[day - 1];

        day = Mathf.Clamp(day, 1, dailyRewards.Count) - 1;
        for(int i = 0; i < dailyRewards.Count; i++)
        {
            GUIDailyReward card = dailyRewards[i];

            card.Init(i + 1, Constants.dailyRewardList[i], iconsBig[i], iconsSmall[i]);

            // Example: index 2 with 7 cards gives Previous for 0 and 1, Current for 2, Next for 3
            // and Future for 4 to 6. The final i > day test always holds when it is reached.
            if(i < day)
            {
                card.SetState(GUIDailyReward.State.Previous);
            }
            else if(i == day)
            {
                card.SetState(GUIDailyReward.State.Current);
            }
            else if(i == day + 1)
            {
                card.SetState(GUIDailyReward.State.Next);
            }
            else if(i > day)
            {
                card.SetState(GUIDailyReward.State.Future);
            }
        }
    }

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        SetDailyRewardToDay((int)configuration.parameters[0] + 1);
    }
}
