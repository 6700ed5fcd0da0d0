/*
 * The daily reward: a start on a new day shows that day's reward, accepting it pays it, and another
 * start on the same day shows nothing; a reward popup pays once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class DailyRewardTests
    {
        [Fact]
        public void NextDayShowsItsRewardOnceAndAcceptingPaysIt()
        {
            StartWorld.StartAtMain();
            // Saving and restarting on the same day records today's reward as already given, so no
            // popup opens.
            StartWorld.Save();
            StartWorld.Restart();
            Assert.Equal(WindowId.None, StartWorld.Popup);

            HeadSoccerSlot slot = Blackboard.Instance.slot;
            // The date is stored as "dd-MM-yyyy"; setting it to yesterday makes the next start
            // count as a new day.
            slot.LastDailyRewardDateString = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
            StartWorld.Save();
            StartWorld.Restart();
            Assert.Equal(WindowId.DailyRewardPopup, StartWorld.Popup);
            // Day 1 is the popup's current day, and Constants.dailyRewardList[1] is the amount
            // accepting must add.
            Assert.Equal(1, UnityEngine.Object.FindObjectOfType<DailyRewardPopup>().currentDay);

            // The slot is read again after the restart, so the money is compared on the slot the
            // popup pays into.
            slot = Blackboard.Instance.slot;
            int money = slot.Money;
            StartWorld.Tap<DailyRewardPopup>("AcceptDailyReward");
            Assert.Equal(money + Constants.dailyRewardList[1], slot.Money);
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }

        [Fact]
        public void TheChallengesRewardPaysOnceHoweverOftenItIsAccepted()
        {
            StartWorld.StartAtMain();
            int money = Blackboard.Instance.slot.Money;
            WindowManager.Instance.NavigateTo(WindowId.DefaultRewardPopup, new WindowViewConfiguration(new List<object>
            {
                "CONGRATULATIONS!", Localization.Get("CHALLENGES_COMPLETED"), "50", "Sprites/Coins3", "Sounds/FX_Menu_Button_Coins", false
            }));
            StartWorld.Settle();
            StartWorld.Tap<DefaultRewardPopupLogic>("AcceptReward");
            // The second tap must not pay again; the money rises by 50 only once.
            StartWorld.Tap<DefaultRewardPopupLogic>("AcceptReward");
            Host.RunUntil(() => StartWorld.Popup == WindowId.None, 4);
            Assert.Equal(money + 50, Blackboard.Instance.slot.Money);
        }
    }
}
