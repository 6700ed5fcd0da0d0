/*
 * Each time the team challenge window appears, it resets the played-match counter. On the slot's
 * first visit only, it opens an info popup ("pick your team", OK) and then sets the slot flag so
 * the popup is not shown again.
 */
using System.Collections.Generic;

using UnityEngine;
using ElmeNex.Core.Utils;


public class TeamChallenge : WindowLogic {
	protected override void WindowShown( Window window ) {
		Singleton<Blackboard>.Instance.slot.ChallengeMatchesPlayed = 0;
		FirstTime();
	}

	public void FirstTime() {
		if (!Singleton<Blackboard>.Instance.slot.FirstTimeChallenge) {
			ShowInfoMessage();
			Singleton<Blackboard>.Instance.slot.FirstTimeChallenge = true;
		}
	}

	public void ShowInfoMessage() {
 		List<object> parameters = new List<object> { Localization.Get("PICKYOURTEAM"), Localization.Get("OK") };
		WindowViewConfiguration configuration = new WindowViewConfiguration(WindowContext.TeamChallenge, parameters);
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, configuration);
	}
}
