/*
 * Once a team is chosen, GoToNext applies the Blackboard's team change, then reads UserTeam and
 * routes by game mode. Survival creates a survival run and its first match, then opens match
 * players. League and tournament open their own windows, and any other mode stays put.
 * ShowPowerUpSelector opens the power-up popup.
 */
using UnityEngine;

using ElmeNex.Core.Utils;
using ElmeNex.Platform;

public class TeamAndPlayerSelection : WindowLogic {
	public PlayerDisplayer playerDisplayer;

	public void GoToNext() {
		Singleton<Blackboard>.Instance.ChangeTeamNotInCurrentSeasson();

		TeamModel team = Singleton<Blackboard>.Instance.UserTeam;
		switch (Singleton<Blackboard>.Instance.gameMode) {
			case Blackboard.GameMode.Survival:
				Singleton<Blackboard>.Instance.competitionManager.CreateSurvival(team);
				Singleton<Blackboard>.Instance.competitionManager.GetNewSurvivalMatch();
				Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
				break;

			case Blackboard.GameMode.League:
				Singleton<WindowManager>.Instance.NavigateTo(WindowId.League);
				break;

			case Blackboard.GameMode.Tournament:
				Singleton<WindowManager>.Instance.NavigateTo(WindowId.Tournament);
				break;

			}
	}

    public void ShowPowerUpSelector()
    {
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.PowerUpSelectionPopup);
	}
}
