/*
 * The daily reward: a start on a new day shows that day's reward, accepting it pays it, and another
 * start on the same day shows nothing.
 */
using System;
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
            StartWorld.Save();
            StartWorld.Restart();
            Assert.Equal(WindowId.None, StartWorld.Popup);

            HeadSoccerSlot slot = Blackboard.Instance.slot;
            slot.LastDailyRewardDateString = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
            StartWorld.Save();
            StartWorld.Restart();
            Assert.Equal(WindowId.DailyRewardPopup, StartWorld.Popup);
            Assert.Equal(1, UnityEngine.Object.FindObjectOfType<DailyRewardPopup>().currentDay);

            slot = Blackboard.Instance.slot;
            int money = slot.Money;
            StartWorld.Tap<DailyRewardPopup>("AcceptDailyReward");
            Assert.Equal(money + Constants.dailyRewardList[1], slot.Money);
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }
    }
}
