/*
 * Picks survival opponents. GetNewMatch pools every player of the other division-1 teams, sorts
 * them by CPU skill and draws one at random from a window about a sixth of the pool wide. The
 * unsaved rangeOrigin moves that window between calls and starts at -1.
 */
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Utils;
using UnityEngine;

[DataClass("HSSURV", order: 0, version: 0)]
public class Survival : DataContainer
{
	private int rangeOrigin = -1;

	[Data("Active", order: 0, defaultValue: false)]
	public bool Active;

	private List<Team>[] groups;
	private int playersIndex, playersCount;

	[Data("PlayerTeam", order: 0, defaultValue: "")]
	public string PlayerTeam { get; private set; }

	[Data("Round", order: 0, defaultValue: 0)]
	public int Round { get; set; }

	public Survival()
	{
	}

	public Survival(TeamModel playerTeam) : this()
	{
		PlayerTeam = playerTeam.ID;
	}

	public Match GetNewMatch(out PlayerModel opponentPlayer)
	{
		Match m = new Match();

		var teams = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Where(t => t.ID != PlayerTeam && t.Division == 1);
		var players = new List<PlayerModel>();
		foreach (var team in teams)
		{
			players.AddRange(team.Players);
		}

		players = players.OrderBy(player => player.CPUSkills.ExtrapolatedAverage).ToList();

		var opponentRangeCount = 6;
		var rangeCount = players.Count / opponentRangeCount;

		// With 60 players rangeCount is 10: origin -1 gives -30, clamped to index 0, so the 10
		// weakest; origin 3 gives index 10.
		playersIndex = Mathf.Clamp(rangeOrigin * rangeCount - 20, 0, players.Count);
		playersCount = Mathf.Clamp(rangeCount, 0, players.Count - playersIndex);
		// Reset the range origin and the player's index on the player's array every 6 rounds
		if (Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round % 6 == 0)
		{
			// The window for this call is already fixed, so moving the origin only affects the
			// next call; Round is read from the slot's current survival.
			if (playersIndex > players.Count - rangeCount)
			{
				rangeOrigin = 0;
			}
			else
			{
				rangeOrigin++;
			}
		}


		// With fewer than six players rangeCount is 0, so the whole pool is used.
		var candidates = playersCount > 0 ? players.GetRange(playersIndex, playersCount) : players;

		int opponentIndex = Random.Range(0, candidates.Count);

		opponentPlayer = candidates[opponentIndex];
		m.Local = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.First(t => t.ID == PlayerTeam);
		m.Visitor = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.First(t => t.ID == candidates[opponentIndex].TeamId);
		return m;
	}
}
