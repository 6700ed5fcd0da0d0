/*
 * Fills the alternate daily reward popup. DynamicConfigure turns the zero-based day parameter into
 * a one-based day. SetDailyRewardToDay stores that day minus one on the DailyRewardPopup logic. It
 * then initialises every card from Constants.dailyRewardList and iconsBig, ticks the days already
 * passed, and copies today's reward into a single preview widget and a doubled one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DebugTools;

namespace AssemblyCSharp {
	public class DailyRewardPopupViewConfiguratorRussia : WindowViewConfigurator
	{
		[SerializeField] private Image                        videoButtonLogo;
		[SerializeField] private GUIDailyRewardRussia currentReward;
		[SerializeField] private GUIDailyRewardRussia currentDoubleReward;
		[SerializeField] private List<GUIDailyRewardRussia> dailyRewards = new List<GUIDailyRewardRussia>();
		[SerializeField] private List<Sprite>         iconsBig     = new List<Sprite>();

		private void SetDailyRewardToDay(int day)
		{
			var logic = Window.WindowLogic as DailyRewardPopup;
			if(logic != null)
			{
				logic.currentDay = day - 1;
			}

			// Clamps into 1..card count and then shifts to a zero-based index, so day 9 with 7
			// cards becomes index 6. The value stored on the logic above is taken before this
			// clamp.
			day = Mathf.Clamp(day, 1, dailyRewards.Count) - 1;

			foreach(int reward in Constants.dailyRewardList)
			{
				Debugger.LogInfo("Daily: " + reward.ToString());
			}

			for(int i = 0; i < dailyRewards.Count; i++)
			{
				GUIDailyRewardRussia card = dailyRewards[i];

				// Card i reads entry i of both dailyRewardList and iconsBig, so both lists need at
				// least as many entries as dailyRewards.
				card.Init(i + 1, Constants.dailyRewardList[i], iconsBig[i], false);

				// Cards before the current index show their tick, while the current card and later
				// ones hide it.
				card.SetState(i < day);
				if(i == day)
				{
					currentReward.Init(i + 1, Constants.dailyRewardList[i], iconsBig[i], false);
					currentDoubleReward.Init(i + 1, Constants.dailyRewardList[i], iconsBig[i], true);
				}
			}
		}

		protected override void DynamicConfigure(WindowViewConfiguration configuration)
		{
			SetDailyRewardToDay((int)configuration.parameters[0] + 1);
		}
	}
}
