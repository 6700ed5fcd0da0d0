/*
 * Runs one cup: it builds the entrant list, plays optional groups of four through League objects,
 * then single-match knockout rounds until the phase is Ended. Simulate and GetNextMatchForUser
 * share and rewrite CurrentPhase, CurrentMatchesInRound, Groups and Historic. Once the first group
 * passes its third stage, they call CreateGroupsFromLeagues to seed the bracket. Each knockout
 * round is archived in Historic under its phase number, and its winners form the next round. Saved
 * members convert enums and teams to ints and IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Utils;
using ElmeNex.Serializers.Data.Collections;
using UnityEngine;

[DataClass("HST", 0, 1)]
public class Tournament : DataContainer
{
	[Data("Active", order: 0, defaultValue: false)]
	public bool Active;
	[SerializeField]
	private PlayerModel userPlayer;


	/// <summary>
	///     Get the players team
	/// </summary>
	[Data("playerID", order: 0, defaultValue: "")]
	protected string PlayerTeamID
	{
		get { return (PlayerTeam != null) ? PlayerTeam.ID : string.Empty; }
		set
		{
			// An empty ID is ignored, so loading a blank value leaves PlayerTeam as it was.
			if (!string.IsNullOrEmpty(value))
			{
				PlayerTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(value);
			}
		}
	}

	public PlayerModel UserPlayer
	{
		get
		{
			// An explicitly set player comes first; failing that, the team member with
			// PlayerNumber, then a random star player.
			if (userPlayer != null)
			{
				return userPlayer;
			}

			var player = PlayerTeam.Players.FirstOrDefault(p => p.Number == PlayerNumber);
			if (player == null)
			{
				player = PlayerTeam.SelectRandomStarPlayer();
			}

			return player;
		}

		set { userPlayer = value; }
	}

	public TeamModel PlayerTeam { get; set; }

	[Data("PlayerNumber", order: 0, defaultValue: 0)]
	public int PlayerNumber { get; set; }

	[Data("tournamentType", order: 0, defaultValue: 0)]
	protected int tournamentType
	{
		get { return (int) Type; }
		set { Type = (TournamentType) value; }
	}

	public TournamentType Type { get; set; }

	[Child(name: "TeamList", order: 0)]
	protected StringList _Teams
	{
		get { return new StringList(Teams.Select(t => t.ID).ToList()); }
		set
		{
			// Teams are saved as IDs; loading replaces Teams with a list resolved through the
			// database in the same order.
			Teams = new List<TeamModel>(value.Count);
			foreach (var id in value)
			{
				Teams.Add(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(id));
			}
		}
	}


	[Data("tier", order: 1, defaultValue: -1)]
	public int Tier;


	public List<TeamModel> Teams;


	[Data("currentPhase", order: 0, defaultValue: 0)]
	protected int currentPhase
	{
		get { return (int) CurrentPhase; }
		set { CurrentPhase = (Phase) value; }
	}

	public Phase CurrentPhase;

	[Child("CurrentMatchesInRound", order: 0)]
	public MatchList CurrentMatchesInRound;

	[Child("Groups", order: 0)]
	public List<League> Groups;

	[Child("Historic", order: 0)]
	public Dictionary<int, MatchList> Historic;

	private Dictionary<string, StringMatchDictionary> HistoricDictionaryToSerialize;


	public const string Candidate1ForTournament = "Candidate1ForTournament";
	public const string Candidate2ForTournament = "Candidate2ForTournament";

	public Tournament()
	{
		Historic = new Dictionary<int, MatchList>();
		CurrentMatchesInRound = new MatchList();
		Teams = new List<TeamModel>();
	}

	public Tournament(TournamentType type, TeamModel playerTeam, Tiers tier) : this()
	{
		Type = type;
		PlayerTeam = playerTeam;
		PlayerNumber = Blackboard.Instance.UserPlayer.Number;
		Tier = (int) tier;
		Debugger.LogDebug("PlayerTeam: " + playerTeam.ID);
		if (type == TournamentType.Small)
		{
			// A missing player team replaces the first entry, keeping the count at 8.
			Teams = Singleton<Blackboard>.Instance.competitionManager.GetTeams(8);
			if (!Teams.Contains(playerTeam))
			{
				Teams[0] = playerTeam;
			}

			// CreateRoundWithTeams removes teams from the list it gets, so a copy keeps Teams
			// intact.
			List<TeamModel> temporalTeamList = new List<TeamModel>(Teams);

			Groups = new List<League>();
			CreateRoundWithTeams(temporalTeamList);
		}

		if (type == TournamentType.Medium)
		{
			Teams = Singleton<Blackboard>.Instance.competitionManager.GetTeams(16);
			if (!Teams.Contains(playerTeam))
			{
				Teams[0] = playerTeam;
			}

			CreateGroups();
		}

		if (type == TournamentType.Complete)
		{
			Teams = Singleton<Blackboard>.Instance.competitionManager.GetTeams(32);
			if (!Teams.Contains(playerTeam))
			{
				Teams[0] = playerTeam;
			}

			CreateGroups();
		}

		//SAVE IN SLOT AN INCREMENT IN THE TIMES STARTED
		Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].TimesStarted++;
		Singleton<Blackboard>.Instance.slot.CurrentTournament = this;
	}

	public MatchList GetRound(Phase round)
	{
		// The current phase gives the live round, earlier knockout rounds come from Historic, and
		// anything else gives null.
		if (round == CurrentPhase)
		{
			return CurrentMatchesInRound;
		}

		int roundNumber = (int) round;
		if (Historic.ContainsKey(roundNumber))
		{
			return Historic[(int) round];
		}

		return null;
	}

	public List<List<Match>> GetStageInGroups(int stage)
	{
		// Stages 4 and above give null; otherwise the result is each group's matches for that
		// stage, in group order.
		if (stage >= 4)
		{
			Debugger.LogDebug("In Tournaments, all leagues have 3 round");

			return null;
		}

		var result = new List<List<Match>>();
		for (int i = 0; i < Groups.Count; i++)
		{
			result.Add(Groups[i].GetStage(stage));
		}

		return result;
	}


	/// <summary>
	///     Creates the group from the winners of the leagues
	/// </summary>
	private void CreateGroupsFromLeagues()
	{
		List<TeamModel> candidates = new List<TeamModel>();
		SelectWinnersOfLeagues(ref candidates);
		Debugger.LogDebug("Previous league finished with: " + candidates.Count);
		CreateRoundWithTeams(PairListWith(candidates));


		// CreateRoundWithTeams always sets QuarterFinal, so the match count corrects it: 4 groups
		// give 4 matches and QuarterFinal, 8 groups give 8 and RoundOf16.
		GetCurrentPhase();

		// A player team that did not qualify has the rest simulated straight to Ended.
		if (!candidates.Contains(PlayerTeam))
		{
			EndTournament();
			return;
		}
	}

	//Match can be null, means CPU vs CPU
	public void Simulate(Match playerMatch = null)
	{
		if (CurrentPhase == Phase.Ended)
		{
			Blackboard.Instance.slot.Candidate1ForTournament = string.Empty;
			Blackboard.Instance.slot.Candidate2ForTournament = string.Empty;

			return;
		}

		if (CurrentPhase != Phase.GroupStage)
		{
			Debugger.LogDebug("Simulating matches..." + CurrentMatchesInRound.Count);
			for (int i = 0; i < CurrentMatchesInRound.Count; i++)
			{
				var current = CurrentMatchesInRound[i];

				// The player's match copies playerMatch's scores local to local and visitor to
				// visitor; every other match is simulated.
				if (playerMatch != null && current.ContainsTeam(PlayerTeam))
				{
					CurrentMatchesInRound[i].ScoreLocal = playerMatch.ScoreLocal;
					CurrentMatchesInRound[i].ScoreVisitor = playerMatch.ScoreVisitor;
				}
				else
				{
					current.Simulate(false);
				}
			}

			Debugger.LogDebug("Saving phase: " + CurrentPhase);
			// Dictionary.Add throws on a repeated key, so each phase can be archived only once.
			Historic.Add((int) CurrentPhase, CurrentMatchesInRound);


			List<TeamModel> teams = new List<TeamModel>();
			foreach (Match m in CurrentMatchesInRound)
			{
				Debugger.LogDebug(string.Format("{0} {1} - {2} {3}", m.Local.ID, m.ScoreLocal, m.ScoreVisitor, m.Visitor.ID));
				// Winners keep match order, so the next round pairs winners of matches 0 and 1,
				// then 2 and 3; after the final, one winner yields zero matches and Ended.
				teams.Add(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(m.Winner));
				Debugger.LogDebug("Added: " + m.Winner);
			}

			CreateRoundWithTeams(teams);
			GetCurrentPhase();
			if (playerMatch != null && UserHasLost(playerMatch))
			{
				Debugger.LogDebug(playerMatch.ToString());
				EndTournament();
			}
		}
		else
		{
			bool areAverageUp = true; //INI TO KNOW IF ALL THE GROUPS ARE FINISED
			// Leagues are simulated in order, stopping at the first whose Simulate returns false.
			foreach (League league in Groups)
			{
				//REMEMBER THAT PLAYERMATCH COULD BE NULL
				areAverageUp = league.Simulate(playerMatch);
				if (!areAverageUp)
				{
					break;
				}
			}

			// Only the first group's stage is checked; three stages end the group phase.
			if (Groups[0].CurrentStage >= 3)
			{
				CreateGroupsFromLeagues();
			}
		}
	}

	public bool PlayerTeamStillContinueInTournamentAfterGroupPhase()
	{
		// Stays true unless the first group has reached stage 3 and the player's group ranks the
		// team below second; a team in no group also gives true.
		bool result = true;
		Debugger.LogDebug("------> CurrentRoundInLeague: " + Groups[0].CurrentStage);
		if (Groups[0].CurrentStage == 3)
		{
			int k = 0;
			foreach (League miliga in Groups)
			{
				if (miliga.Clasification.ContainsKey(PlayerTeam.ID))
				{
					List<TeamModel> miGrupo = miliga.GetClasificationOrder();
					int   position                            = miGrupo.IndexOf(PlayerTeam);
					Debugger.LogDebug("------> Position: " + position);
					if (position == 0 || position == 1)
					{
						result = true; //PASA
					}
					else
					{
						result = false; //NO PASA
					}

					k++;
				}
			}
		}

		Debugger.LogDebug("------> Result: " + result);
		return result;
	}

	private bool UserHasLost(Match match)
	{
		Debugger.LogDebug("----------");
		Debugger.LogDebug("Match Local: " + match.Local.ID + ": " + match.ScoreLocal);
		Debugger.LogDebug("Match Visitor: " + match.Visitor.ID + ": " + match.ScoreVisitor);

		// True only when the match involves the player's team and another team's ID is the winner.
		if (match.ContainsTeam(PlayerTeam))
		{
			Debugger.LogDebug("Match contains PlayerTeam - Winner: " + match.Winner);
			if (match.Winner != PlayerTeam.ID)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		return false;
	}

	public void EndTournament()
	{
		// Each Simulate call without a player match advances one group stage or knockout round,
		// repeating until Ended.
		while (CurrentPhase != Phase.Ended)
		{
			Debugger.LogDebug("Simulating Tournament until the end in Phase: " + CurrentPhase);
			Simulate();
		}

		Debugger.LogDebug("Tournament simulated until reach " + CurrentPhase + " Phase.");
	}

	public Match GetNextMatchForUser()
	{
		Match match = null;
		if (CurrentPhase == Phase.GroupStage)
		{
			Debugger.LogDebug("Groups: " + Groups.Count);
			foreach (League league in Groups)
			{
				match = league.GetNextMatchForUser();
				if (match != null)
				{
					break;
				}
			}

			if (match == null)
			{
				if (Groups[0].CurrentStage >= 3 && CurrentPhase != Phase.Ended)
				{
					// The bracket is built and the call repeats in knockout mode; if the team did
					// not qualify, the phase is already Ended and the empty round gives null.
					CreateGroupsFromLeagues();
					return GetNextMatchForUser();
				}
				else if (CurrentPhase == Phase.Ended)
				{
					EndTournament();
				}
			}

			Debugger.LogDebug(".... " + match);
			// The stored match is reoriented in place so PlayerTeam is Local, with the scores
			// swapped so each stays with its side.
			if (match != null && match.Visitor.ID.Equals(PlayerTeam.ID))
			{
				Debugger.LogDebug("Local and visitor teams swapped! Applying fix...");
				var aux = match.Visitor;
				var auxLocal = match.Local;
				match.Visitor = auxLocal;
				match.Local = aux;

				var aux2 = match.ScoreLocal;
				match.ScoreLocal = match.ScoreVisitor;
				match.ScoreVisitor = aux2;

				if (match.Local.ID.Equals(PlayerTeam.ID))
				{
					Debugger.LogDebug("Fix applied successfully...");
				}
			}

			return match;
		}

		foreach (Match m in CurrentMatchesInRound)
		{
			if (m.ContainsTeam(PlayerTeam))
			{
				match = m;
				break;
			}
		}

		if (match != null && match.Visitor.ID.Equals(PlayerTeam.ID))
		{
			var aux = match.Visitor;
			var auxLocal = match.Local;
			match.Visitor = auxLocal;
			match.Local = aux;

			var aux2 = match.ScoreLocal;
			match.ScoreLocal = match.ScoreVisitor;
			match.ScoreVisitor = aux2;
		}

		return match;
	}

	public TeamModel GetWinner()
	{
		// Historic[4] throws KeyNotFoundException if no round was archived under key 4.
		return Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Historic[4][0].Winner);
	}

	public bool TheUserGotThroughTheGroupStage()
	{
		for (int i = 0; i < Historic[2].Count; i++)
		{
			if (Historic[2][i].Local.Name == PlayerTeam.Name || Historic[2][i].Visitor.Name == PlayerTeam.Name)
			{
				return true;
			}
		}

		return false;
	}

	private void CreateGroups()
	{
		CurrentPhase = Phase.GroupStage;

		// 16 teams give 4 groups and 32 give 8; shuffled teams i*4 to i*4+3 form group i.
		int numberOfGroups = Teams.Count / 4;
		var teamsShuffled = Teams.ShuffleList();

		SelectTheCandidatesFromTeams(teamsShuffled);

		Groups = new List<League>(numberOfGroups);
		for (int i = 0; i < numberOfGroups; i++)
		{
			League l = new League(TypeLeague.Tournament, teamsShuffled.GetRange(i * 4, 4), (Tiers) Tier, PlayerTeam);
			Groups.Add(l);
		}
	}

	private void CreateRoundWithTeams(List<TeamModel> teams)
	{
		// The Small path keeps this, since 8 teams make quarter-finals; other callers recompute it
		// with GetCurrentPhase.
		CurrentPhase = Phase.QuarterFinal;

		int numberOfGames = teams.Count / 2;
		if (numberOfGames == 4)
		{
			SelectTheCandidatesFromTeams(teams);
		}

		CurrentMatchesInRound = new MatchList(numberOfGames);
		for (int i = 0; i < numberOfGames; i++)
		{
			Match match = new Match();
			// Teams are taken from the front in pairs: [A, B, C, D] gives A v B and C v D and
			// empties the list.
			match.Local = GetTeamFromList(ref teams);
			match.Visitor = GetTeamFromList(ref teams);
			CurrentMatchesInRound.Add(match);
		}
	}

	private void SelectTheCandidatesFromTeams(List<TeamModel> candidates)
	{
		// Stores the IDs of the two highest-Quality teams other than PlayerTeam, and needs at
		// least two such teams. Example: B 5, C 7, D 6 seed player=B, cpu=C; C beats B, so
		// player=C and cpu=B; then D beats B and becomes cpu.
		TeamModel player = null;
		TeamModel cpu = null;

		for (int i = 0; i < candidates.Count; i++)
		{
			if (candidates[i].ID != PlayerTeam.ID && player == null)
			{
				player = candidates[i];
			}
			else if (candidates[i].ID != PlayerTeam.ID && cpu == null)
			{
				cpu = candidates[i];
			}
			else
			{
			}
		}

		for (int i = 0; i < candidates.Count; i++)
		{
			if (candidates[i].ID != PlayerTeam.ID && candidates[i].ID != player.ID)
			{
				if (candidates[i].Quality > player.Quality)
				{
					cpu = player;
					player = candidates[i];
				}
				else if (candidates[i].ID != cpu.ID && candidates[i].Quality > cpu.Quality)
				{
					cpu = candidates[i];
				}
			}
		}

		Blackboard.Instance.slot.Candidate1ForTournament = player.ID;
		Blackboard.Instance.slot.Candidate2ForTournament = cpu.ID;
	}

	private TeamModel GetTeamFromList(ref List<TeamModel> teams)
	{
		int index = 0;
		TeamModel t = teams[index];
		teams.RemoveAt(index);
		return t;
	}

	private void SelectWinnersOfLeagues(ref List<TeamModel> winners)
	{
		var index = 0;
		foreach (var league in Groups)
		{
			var clasificationTemporal = league.GetClasificationOrder();
			// Groups A and B give [A1, A2, B1, B2]; a group with fewer than two ranked teams makes
			// GetRange throw.
			winners.AddRange(clasificationTemporal.GetRange(0, 2));
			index++;
			Debugger.LogDebug("Winners in 1: " + clasificationTemporal[0].ID);
			Debugger.LogDebug("Winners in 2: " + clasificationTemporal[1].ID);
		}
	}

	private void GetCurrentPhase()
	{
		// Counts 8, 4, 2, 1 and 0 map to RoundOf16, QuarterFinal, SemiFinal, Final and Ended;
		// other counts leave the phase unchanged.
		if (CurrentMatchesInRound.Count == 8)
		{
			CurrentPhase = Phase.RoundOf16;
		}
		else if (CurrentMatchesInRound.Count == 4)
		{
			CurrentPhase = Phase.QuarterFinal;
		}
		else if (CurrentMatchesInRound.Count == 2)
		{
			CurrentPhase = Phase.SemiFinal;
		}
		else if (CurrentMatchesInRound.Count == 1)
		{
			CurrentPhase = Phase.Final;
		}
		else if (CurrentMatchesInRound.Count == 0)
		{
			CurrentPhase = Phase.Ended;
		}

		if (CurrentPhase != Phase.Ended)
		{
			Singleton<SingletonAnalyticsManager>.Instance.DesignRankingCup((int) CurrentPhase);
		}
	}

	private static List<T> PairListWith<T>(List<T> input)
	{
		List<T> temp = new List<T>(input.Count);

		Debugger.LogDebug("Pair: " + input.Count);
		// The step is four, as i += 3 then i++. [A1, A2, B1, B2] becomes [A1, B2, A2, B1], so each
		// winner meets the other group's runner-up; the length must be a multiple of four.
		for (int i = 0; i < input.Count; i += 3, i++)
		{
			int j = i;
			temp.Add(input[j]);
			temp.Add(input[j + 3]);
			temp.Add(input[j + 1]);
			temp.Add(input[j + 2]);
		}

		return temp;
	}
}
