/*
 * Starts a league or a cup when its button is clicked, or opens an unlock popup when that
 * competition is still locked. Init must set the type and index before a click, otherwise Action
 * only logs a warning. Both paths first store the selected index on the Blackboard slot and call
 * ChangeTeamNotInCurrentSeasson. A competition counts as open when the user's level exceeds its
 * index or its entry is not locked. An open competition is created through the competition
 * manager, its first match is requested, and the MatchPlayers window is shown.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class CompetitionButton : GUIInput
{
	/// <summary>
	/// (competitionIndex + 1) / 2 is integer division before RoundToInt, so indices 0, 1, 2, 3, 4
	/// give tiers 0, 1, 1, 2, 2.
	/// </summary>
	private Tiers tier
	{
		get
		{
			return (Tiers)Mathf.RoundToInt((competitionIndex + 1) / 2);
		}
	}
	private CompetitionType competitionType;
	private int competitionIndex;
	private bool initialized;

	public void Init(CompetitionType competitionType, int competitionIndex)
	{
		this.competitionType = competitionType;
		this.competitionIndex = competitionIndex;
		initialized = true;
	}

	public override void Action()
	{
		if (!initialized)
		{
			Debugger.LogWarning("Competition button: " + gameObject + " not configured. Skipping action.");
			return;
		}
		switch (competitionType)
		{
			case CompetitionType.League:
				NewLeague();
				break;
			case CompetitionType.Cup:
				NewTournament();
				break;
		}
	}

	private void NewLeague()
	{
		Singleton<Blackboard>.Instance.slot.SelectedLeague = competitionIndex;
		Singleton<Blackboard>.Instance.ChangeTeamNotInCurrentSeasson();
		// The level check overrides the locked flag, e.g. user level 3 opens indices 0 to 2
		// however they are flagged.
		if (Singleton<Blackboard>.Instance.slot.UserLevel > competitionIndex || !Singleton<Blackboard>.Instance.slot.Leagues[competitionIndex].locked)
		{
			CreateNewLeague();
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
		}
		else
		{
			// The popup arguments are, in order: the localized message with the league name in its
			// placeholder, the unlock price, the image path "Cups/Liga_" with a 1-based number,
			// and the index as a string.
			var windowConfig = new System.Collections.Generic.List<object>(3);
			windowConfig.Add(Localization.Get("UNLOCKEDLEVEL").Replace("XXXXXXX", Localization.Get(Singleton<Blackboard>.Instance.slot.Leagues[competitionIndex].name)));
			windowConfig.Add(Singleton<Blackboard>.Instance.slot.Leagues[competitionIndex].unlockprice.ToString());
			windowConfig.Add("Cups/Liga_" + (competitionIndex + 1));
			windowConfig.Add(competitionIndex.ToString());
			var config = new WindowViewConfiguration(WindowContext.UnlockCompetitionLeague, windowConfig);
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockCompetitionPopup, config);
		}
	}

	void CreateNewLeague()
	{
		// Passes matches / 2 + 1 as the first argument, e.g. a league with 14 matches gives 8.
		Singleton<Blackboard>.Instance.competitionManager.CreateLeague(Singleton<Blackboard>.Instance.slot.Leagues[Singleton<Blackboard>.Instance.slot.SelectedLeague].matches / 2 + 1, tier, Singleton<Blackboard>.Instance.UserTeam);
		// Asks for the next match of the slot's current league, which the call above has just set
		// up.
		Singleton<Blackboard>.Instance.competitionManager.GetNewLeagueMatch(Singleton<Blackboard>.Instance.slot.CurrentLeague);
	}

	private void NewTournament()
	{
		Singleton<Blackboard>.Instance.slot.SelectedTournament = competitionIndex;
		Singleton<Blackboard>.Instance.ChangeTeamNotInCurrentSeasson();
		if (Singleton<Blackboard>.Instance.slot.UserLevel > competitionIndex || !Singleton<Blackboard>.Instance.slot.Tournaments[competitionIndex].locked)
		{
			CreateNewTournament();
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
		}
		else
		{
			var windowConfig = new System.Collections.Generic.List<object>(3);
			windowConfig.Add(Localization.Get("UNLOCKEDLEVEL").Replace("XXXXXXX", Localization.Get(Singleton<Blackboard>.Instance.slot.Tournaments[competitionIndex].name)));
			windowConfig.Add(Singleton<Blackboard>.Instance.slot.Tournaments[competitionIndex].unlockprice.ToString());
			// The cup image path uses a 1-based number, e.g. index 0 gives "Cups/Copa_1".
			windowConfig.Add("Cups/Copa_" + (competitionIndex + 1));
			windowConfig.Add(competitionIndex.ToString());
			var config = new WindowViewConfiguration(WindowContext.UnlockCompetitionTournament, windowConfig);
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.UnlockCompetitionPopup, config);
		}
	}

	void CreateNewTournament()
	{
		// Clears both tournament candidates, so picks from an earlier cup do not carry over into
		// the new one.
		if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.Candidate1ForTournament))
		{
			Singleton<Blackboard>.Instance.slot.Candidate1ForTournament = string.Empty;
		}

		if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.Candidate2ForTournament))
		{
			Singleton<Blackboard>.Instance.slot.Candidate2ForTournament = string.Empty;
		}


		// The match count picks the bracket: 8 gives Simple, 16 Medium and 32 Complete. Any other
		// count only logs an error and creates no tournament, yet GetNewTournamentMatch below is
		// still called.
		switch (Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].matches)
		{
			case 8:
				Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Simple, tier, Singleton<Blackboard>.Instance.UserTeam);
				break;
			case 16:
				Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Medium, tier, Singleton<Blackboard>.Instance.UserTeam);
				break;
			case 32:
				Singleton<Blackboard>.Instance.competitionManager.CreateTournament(TournamentType.Complete, tier, Singleton<Blackboard>.Instance.UserTeam);
				break;
			default:
				Debugger.LogError("[TeamAndPlayerSelection] - Num of matches error");
				break;
		}
		Singleton<Blackboard>.Instance.competitionManager.GetNewTournamentMatch();
	}
}
