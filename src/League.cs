/*
 * Keeps a league or tournament schedule of matches between teams, along with points and per-team
 * win, draw, loss and goal totals, and persists them through the Data and Child attributes.
 * Construction passes a team list to CreateLeague. CreateLeague runs a circle-method round robin
 * over slot numbers 1..N (A_Side, B_Side, RoundCounter), turns each round into matches against the
 * current classification order, and keeps the first half of each round as a stage; for
 * TypeLeague.League it also adds the mirrored return legs. Simulate then plays CurrentStage,
 * merging the user's match if one is given, updates Clasification and teamDataInTheCurrentLeague,
 * and then advances. GetNextMatchForUser and AddTheUserMatchToTheHistoric read that same
 * CurrentStage, and candidate team IDs go to the Blackboard slot in League or Tournament game
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using UnityEngine;
using ElmeNex.Serializers.Data.Collections;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data;
using ElmeNex.Core.Utils;

[DataClass("HSLEAGUE", 0u, 1u)]
public class League : DataContainer
{
    #region DATA

    [Data("Active")] public bool Active;

    [Data("PlayerNumber")] public int PlayerNumber;
    public TeamModel PlayerTeam;
    /// <summary>
    /// Set explicitly through UserPlayer; while it is null, the getter derives a player from
    /// PlayerTeam instead.
    /// </summary>
    [SerializeField] private PlayerModel userPlayer;

    public TypeLeague Type;

    [Data("CurrentStage")] public int CurrentStage;

    /// <summary>
    /// Per-team counters keyed by team ID, created with the TEAMEXTRADATA keys and updated by
    /// GetExtraDataFromMatch under Won, Lost, Draw, Favor and Against.
    /// </summary>
    [Child("teamDataInTheCurrentLeague")]
    public Dictionary<string, StringIntegerDictionary> teamDataInTheCurrentLeague;

    /// <summary>
    /// Points per team ID, all starting at 0 in CreateLeague; its key count also sets how many
    /// slots the round robin schedules.
    /// </summary>
    [Child("Clasification")]
    public Dictionary<string, int> Clasification;

    /// <summary>
    /// One MatchList per round: first legs in round order, then the return legs for
    /// TypeLeague.League only; CurrentStage indexes into this list.
    /// </summary>
    [Child("Stages")] public List<MatchList> Stages;

    /// <summary>
    /// Working rounds built only during CreateLeague and never serialized; each round holds every
    /// pairing twice, once per orientation, so only half of a round becomes a stage.
    /// </summary>
    private List<List<Match>> PreprocessedStages;

    /// <summary>
    /// Only the parameterless constructor creates this dictionary, and GetOpponentFor needs an
    /// entry for its local team.
    /// </summary>
    public Dictionary<Team, List<Team>> OpponentsForTeams;

    public League()
    {
        this.OpponentsForTeams = new Dictionary<Team, List<Team>>();
    }

    /// <summary>
    /// Takes numTeams teams from the competition manager, which also receives the player team, and
    /// builds the whole schedule at once; PlayerNumber comes from the Blackboard's user player.
    /// </summary>
    public League(TypeLeague type, int numTeams, Tiers tier, TeamModel playerTeam = null)
    {
        var playerNumber = Blackboard.Instance.UserPlayer.Number;
        this.Type = type;
        this.PlayerTeam = playerTeam;
        this.PlayerNumber = playerNumber;
        this.Tier = (int) tier;

        CreateLeague(Blackboard.Instance.competitionManager.GetTeams(numTeams, PlayerTeam));
    }

    // if the opponents are chosen beforehand
    public League(TypeLeague type, List<TeamModel> teams, Tiers tier, TeamModel playerTeam = null)
    {
        var playerNumber = Blackboard.Instance.UserPlayer.Number;
        this.Type = type;
        this.PlayerTeam = playerTeam;
        this.PlayerNumber = playerNumber;
        this.Tier = (int) tier;
        CreateLeague(teams);
    }

    /// <summary>
    /// Serializes the player team as its ID, or as empty when there is none; loading an empty or
    /// null value leaves PlayerTeam unchanged rather than clearing it.
    /// </summary>
    [Data("PlayerTeam")]
    protected string _PlayerTeam
    {
        get { return PlayerTeam != null ? PlayerTeam.ID : string.Empty; }

        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                PlayerTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(value);
            }
        }
    }

    /// <summary>
    /// Returns userPlayer if it is set. Otherwise it returns the PlayerTeam player whose Number
    /// equals PlayerNumber, falling back to SelectRandomStarPlayer. The derived player is not
    /// stored in userPlayer, and that path requires a non-null PlayerTeam.
    /// </summary>
    public PlayerModel UserPlayer
    {
        get
        {
            if (userPlayer != null)
            {
                return userPlayer;
            }

            var auxPlayer = PlayerTeam.Players.FirstOrDefault(p => p.Number == PlayerNumber);
            if (auxPlayer == null)
            {
                auxPlayer = PlayerTeam.SelectRandomStarPlayer();
            }

            return auxPlayer;
        }
        set { userPlayer = value; }
    }

    [Data("Type")]
    protected int _Type
    {
        get { return (int) this.Type; }
        set { this.Type = (TypeLeague) value; }
    }

    public int RoundCounter = 1;

    [Data("tier", 1, -1)] public int Tier;

    #endregion

    #region LOGIC

    /// <summary>
    /// Plays every match of CurrentStage, then increments it. Once all stages are done it returns
    /// false and changes nothing, apart from clearing the league candidates in League mode.
    /// </summary>
    public bool Simulate(Match playerMatch = null)
    {
        if (CurrentStage >= Stages.Count)
        {
            if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
            {
                Blackboard.Instance.slot.Candidate1ForLeague = string.Empty;
                Blackboard.Instance.slot.Candidate2ForLeague = string.Empty;
            }

            return false;
        }

        for (int i = 0; i < Stages[CurrentStage].Count; i++)
        {
            Match itMatch = Stages[CurrentStage][i];

            // The user's result replaces simulation: its scores are copied onto the stored match,
            // while points and stats are read from playerMatch itself. Its Local and Visitor must
            // therefore have the same orientation as the stored match.
            if (playerMatch != null && itMatch.ContainsTeam(this.PlayerTeam))
            {
                itMatch = playerMatch;
                Stages[CurrentStage][i].ScoreLocal = playerMatch.ScoreLocal;
                Stages[CurrentStage][i].ScoreVisitor = playerMatch.ScoreVisitor;

                // Becomes true only when it was false and the slot's current tournament is
                // inactive; in every other case it becomes false.
                Blackboard.Instance.competitionManager.SimulatingTheWholeLeague =
                    !(Blackboard.Instance.competitionManager.SimulatingTheWholeLeague ||
                      Blackboard.Instance.slot.CurrentTournament.Active);

                GetExtraDataFromMatch(playerMatch);
            }
            else
            {
                if (Type == TypeLeague.Tournament)
                {
                    itMatch.Simulate(false);
                }
                else
                {
                    itMatch.Simulate(true);
                }

                GetExtraDataFromMatch(itMatch);
            }

            UpdateClasification(itMatch);
        }

        Debugger.LogDebug("Simulated league in stage " + CurrentStage);

        CurrentStage++;

        return true;
    }

    #region SIMULATION

    /// <summary>
    /// Writes GameManager's user and CPU scores into the stage's match between PlayerTeam and the
    /// Blackboard opponent, with the user as Local, then adds them to the stats. In Tournament and
    /// League modes it targets the stage Simulate just moved past, so CurrentStage must be at least
    /// 1 there.
    /// </summary>
    public void AddTheUserMatchToTheHistoric()
    {
        Debugger.LogDebug("Adding player match to the historic...");

        int currentStage = CurrentStage;

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            currentStage--;
        }

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
        {
            currentStage--;
        }

        for (int i = 0; i < Stages[currentStage].Count; i++)
        {
            Match itMatch = Stages[currentStage][i];

            if (itMatch.ContainsTeam(this.PlayerTeam) && itMatch.ContainsTeam(Blackboard.Instance.OpponentTeam))
            {
                itMatch.ScoreLocal = (int) GameManager.Instance.userScore;
                itMatch.ScoreVisitor = (int) GameManager.Instance.cpuScore;

                GetExtraDataFromMatch(itMatch);
                break;
            }
        }
    }

    /// <summary>
    /// Creates entries for either team if missing, then records one result and its goals. Example:
    /// a 3-1 home win adds Won 1, Favor 3, Against 1 for Local and Lost 1, Favor 1, Against 3 for
    /// Visitor.
    /// </summary>
    public void GetExtraDataFromMatch(Match match)
    {
        if (!teamDataInTheCurrentLeague.ContainsKey(match.Local.ID))
        {
            teamDataInTheCurrentLeague.Add(match.Local.ID,
                new StringIntegerDictionary(Constants.LeagueTournament.TEAMEXTRADATA));
        }

        if (!teamDataInTheCurrentLeague.ContainsKey(match.Visitor.ID))
        {
            teamDataInTheCurrentLeague.Add(match.Visitor.ID,
                new StringIntegerDictionary(Constants.LeagueTournament.TEAMEXTRADATA));
        }

        if (match.ScoreLocal > match.ScoreVisitor)
        {
            teamDataInTheCurrentLeague[match.Local.ID]["Won"]++;
            teamDataInTheCurrentLeague[match.Visitor.ID]["Lost"]++;
        }
        else if (match.ScoreLocal < match.ScoreVisitor)
        {
            teamDataInTheCurrentLeague[match.Visitor.ID]["Won"]++;
            teamDataInTheCurrentLeague[match.Local.ID]["Lost"]++;
        }
        else
        {
            teamDataInTheCurrentLeague[match.Visitor.ID]["Draw"]++;
            teamDataInTheCurrentLeague[match.Local.ID]["Draw"]++;
        }

        teamDataInTheCurrentLeague[match.Local.ID]["Favor"] += match.ScoreLocal;
        teamDataInTheCurrentLeague[match.Local.ID]["Against"] += match.ScoreVisitor;

        teamDataInTheCurrentLeague[match.Visitor.ID]["Favor"] += match.ScoreVisitor;
        teamDataInTheCurrentLeague[match.Visitor.ID]["Against"] += match.ScoreLocal;
    }
    #endregion

    /// <summary>
    /// Returns null after the last stage, or when PlayerTeam has no match in the stage, such as a
    /// rest round with an odd team count.
    /// </summary>
    public Match GetNextMatchForUser()
    {
        Debugger.LogDebug("Current stage: " + CurrentStage);
        Debugger.LogDebug("Total stages: " + Stages.Count);

        if (CurrentStage >= Stages.Count)
        {
            return null;
        }

        List<Match> currentStage = Stages[CurrentStage].ToList;

        Match userMatch = null;

        for (int i = 0; i < currentStage.Count; i++)
        {
            if (currentStage[i].ContainsTeam(this.PlayerTeam))
            {
                userMatch = currentStage[i];
                break;
            }
        }

        // Swaps teams and scores on the match object itself so the player is Local;
        // AddTheUserMatchToTheHistoric relies on this when it stores the user score as ScoreLocal.
        if (userMatch != null && userMatch.Visitor.ID.Equals(PlayerTeam.ID) == true)
        {
            Debugger.LogDebug("Local and visitor teams swapped! Applying fix...");
            
            TeamModel luTeam = userMatch.Visitor;
            TeamModel visitorTeam = userMatch.Local;

            userMatch.Visitor = visitorTeam;
            userMatch.Local = luTeam;

            int scoreAux = userMatch.ScoreLocal;
            userMatch.ScoreLocal = userMatch.ScoreVisitor;
            userMatch.ScoreVisitor = scoreAux;

            if (userMatch.Local.ID.Equals(PlayerTeam.ID) == true)
            {
                Debugger.LogDebug("Fix applied successfully...");
            }
        }

        return userMatch;
    }

    /// <summary>
    /// The index is not range-checked, so a stage outside 0..Stages.Count-1 throws.
    /// </summary>
    public List<Match> GetStage(int stage)
    {

            return Stages[stage].ToList;
   
    }

    #endregion

    #region ALGORITHM AND RANDOM LEAGUE CREATION

    /// <summary>
    /// The order of steps matters. Both tables must exist before GetCurrentRoundPreprocessed sorts
    /// the teams, which are all still tied at this point. GetNewLeagueMatch runs after the first
    /// legs are in Stages but before the return legs are added.
    /// </summary>
    private void CreateLeague(List<TeamModel> leagueTeams)
    {
        CurrentStage = 0;
        Stages = new List<MatchList>();

        PreprocessedStages = new List<List<Match>>();

        teamDataInTheCurrentLeague = new Dictionary<string, StringIntegerDictionary>();

        // A duplicate team ID throws on Add; the empty dictionary added first is replaced at once.
        foreach (var team in leagueTeams)
        {
            teamDataInTheCurrentLeague.Add(team.ID, new StringIntegerDictionary());
            teamDataInTheCurrentLeague[team.ID] =
                new StringIntegerDictionary(Constants.LeagueTournament.TEAMEXTRADATA);
        }

        var aux = new Dictionary<string, int>();

        foreach (var team in leagueTeams)
        {
            aux.Add(team.ID, 0);
        }

        Clasification = aux;

        RoundRobin(Clasification.Keys.Count);

        GetCurrentRoundPreprocessed();

        // Round 1 was generated before the loop, so N slots yield N-1 rounds: with 4 teams,
        // RoundCounter goes 1, 2, 3 and the loop stops at 3.
        do
        {
            NextRound();
            GetCurrentRoundPreprocessed();
        } while (NextRoundExists);

        var auxList = new List<MatchList>();
        for (int itPreprocessed = 0; itPreprocessed < PreprocessedStages.Count; itPreprocessed++)
        {
            var mList = new MatchList();
            // The first half of a round holds one orientation of each pairing. With 4 teams, round
            // 1 is (1,4),(2,3),(3,2),(4,1), so the stage is 1 v 4 and 2 v 3.
            for (int j = 0; j < PreprocessedStages[itPreprocessed].Count / 2; j++)
            {
                mList.Add(PreprocessedStages[itPreprocessed][j]);
            }
            auxList.Add(mList);
        }

        for (int i = 0; i < auxList.Count; i++)
        {
            Stages.Add(auxList[i]);
        }

        auxList.Clear();

        if (PlayerTeam != null && Clasification.ContainsKey(PlayerTeam.ID))
        {
            Blackboard.Instance.competitionManager.GetNewLeagueMatch(this);
        }

        if (Type == TypeLeague.League)
        {
            for (int itPreprocessed = 0; itPreprocessed < PreprocessedStages.Count; itPreprocessed++)
            {
                var mList = new MatchList();
                // Reading the second half backwards gives the same pairings with home and away
                // swapped, in first-leg order: (4,1),(3,2).
                for (int j = PreprocessedStages[itPreprocessed].Count - 1;
                    j >= PreprocessedStages[itPreprocessed].Count / 2;
                    j--)
                {
                    mList.Add(PreprocessedStages[itPreprocessed][j]);
                }

                auxList.Add(mList);
            }

            for (int itAuxList = 0; itAuxList < auxList.Count; itAuxList++)
            {
                for (int itAuxList2 = 0; itAuxList2 < auxList[itAuxList].Count; itAuxList2++)
                {
                    Debugger.LogDebug("[LEAGUE] - Adding: (" + auxList[itAuxList][itAuxList2].Local.ID + " - " +
                                      auxList[itAuxList][itAuxList2].Visitor.ID + ") to the stage " + itAuxList);
                }

                Stages.Add(auxList[itAuxList]);
            }
        }

        SelectTheCandidates();
    }

    /// <summary>
    /// Sorts by points, then goal difference, then goals for, then goals against ascending. A team
    /// with 6 points and +4 ranks above one with 6 points and +2. Every Clasification key must also
    /// exist in teamDataInTheCurrentLeague.
    /// </summary>
    public List<TeamModel> GetClasificationOrder()
    {
        var sortedTeamIDs = new List<TeamModel>();
        foreach (var pair in Clasification.OrderByDescending(p => p.Value)
            .ThenByDescending(p => teamDataInTheCurrentLeague[p.Key]["Favor"] -
                                   teamDataInTheCurrentLeague[p.Key]["Against"])
            .ThenByDescending(p => teamDataInTheCurrentLeague[p.Key]["Favor"])
            .ThenBy(p => teamDataInTheCurrentLeague[p.Key]["Against"]))
        {
            sortedTeamIDs.Add(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(pair.Key));
        }

        return sortedTeamIDs;
    }

    /// <summary>
    /// Chooses two teams other than PlayerTeam from the classification order, weighing Quality, and
    /// stores their IDs in the slot fields for the current game mode. At least two teams are needed
    /// because order[0] and order[1] seed the candidates.
    /// </summary>
    void SelectTheCandidates()
    {
        var order = GetClasificationOrder();

        TeamModel candidate1 = order[0];
        TeamModel candidate2 = order[1];

        // After this loop, candidate1 is the last non-player team in the order; the next loop
        // replaces it by position or by Quality.
        for (int i = 0; i < order.Count; i++)
        {
            if (!ReferenceEquals(order[i], PlayerTeam))
            {
                candidate1 = order[i];
            }
        }

        for (int i = 0; i < order.Count; i++)
        {
            if (!ReferenceEquals(order[i], PlayerTeam))
            {
                if (i == 0)
                {
                    candidate1 = order[0];
                }
                else if (i == 1 || ReferenceEquals(candidate2, PlayerTeam))
                {
                    candidate2 = order[i];
                }
                else if (order[i].Quality > candidate1.Quality)
                {
                    candidate2 = candidate1;
                    candidate1 = order[i];
                }
                else if (order[i].Quality > candidate2.Quality)
                {
                    candidate2 = order[i];
                }
            }
        }

        if (Blackboard.Instance.gameMode == Blackboard.GameMode.League)
        {
            Blackboard.Instance.slot.Candidate1ForLeague = candidate1.ID;
            Blackboard.Instance.slot.Candidate2ForLeague = candidate2.ID;
        }
        else if (Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Blackboard.Instance.slot.Candidate1ForTournament = candidate1.ID;
            Blackboard.Instance.slot.Candidate2ForTournament = candidate2.ID;
        }
    }

    /// <summary>
    /// Removes and returns the first team; the list must not be empty.
    /// </summary>
    private Team GetTeamFromList(ref List<Team> teams)
    {
        int idx = 0;
        Team ret = teams[idx];
        teams.RemoveAt(idx);
        return ret;
    }

    /// <summary>
    /// Returns the first listed team that is not already among local's opponents and removes it
    /// from teams; indexing throws if no team qualifies.
    /// </summary>
    private Team GetOpponentFor(Team local, ref List<Team> teams)
    {
        var opponents = this.OpponentsForTeams[local];

        var possibleOpponents = new List<Team>();

        foreach (var team in teams)
        {
            if (!opponents.Contains(team))
                possibleOpponents.Add(team);
        }

        int idx = 0;
        Team ret = possibleOpponents[idx];
        teams.Remove(ret);
        return ret;
    }

    /// <summary>
    /// A win gives 3 points, a draw 1 point each and a loss 0. Both lookups run before any write,
    /// so a missing ID is logged and neither total changes.
    /// </summary>
    private void UpdateClasification(Match match)
    {
        try
        {
            int scoreLocalAux = Clasification[match.Local.ID];
            int scoreVisitorAux = Clasification[match.Visitor.ID];
            if (match.ScoreLocal > match.ScoreVisitor)
            {
                scoreLocalAux += 3;
            }
            else if (match.ScoreLocal < match.ScoreVisitor)
            {
                scoreVisitorAux += 3;
            }
            else if (match.ScoreLocal == match.ScoreVisitor)
            {
                scoreLocalAux++;
                scoreVisitorAux++;
            }

            Clasification[match.Local.ID] = scoreLocalAux;
            Clasification[match.Visitor.ID] = scoreVisitorAux;
        }
        catch (KeyNotFoundException ex)
        {
            Debugger.LogError(ex.Message);
        }
    } //UpdateClasification


    #region RoundRobin

    #region Properties

    public bool NextRoundExists
    {
        get { return RoundCounter < (B_Side.Length - 1); }
    }

    #endregion

    #region Attributes

    /// <summary>
    /// Slot numbers 1..N, with B_Side always equal to A_Side reversed. Position i and position
    /// N-1-i therefore hold the same pairing in opposite orientation.
    /// </summary>
    private int[] A_Side;
    private int[] B_Side;
    /// <summary>
    /// Counts how often each pair of slots met, in both [a,b] and [b,a]; only NextRound logs
    /// rounds, so round 1 is not counted.
    /// </summary>
    public int[,] PlayingCounter;
    public bool DummyTeam = false;

    #endregion

    #region Public_M

    /// <summary>
    /// An odd count gets an extra slot N+1 and sets DummyTeam; matches against that slot are
    /// dropped later, so one team rests each round. Example: 5 teams use 6 slots, with A_Side 1..6
    /// and B_Side 6..1.
    /// </summary>
    public void RoundRobin(int NumberOfTeams)
    {
        if (NumberOfTeams % 2 != 0)
        {
            NumberOfTeams++;
            DummyTeam = true;
        }

        A_Side = new int[NumberOfTeams];
        B_Side = new int[NumberOfTeams];
        PlayingCounter = new int[NumberOfTeams, NumberOfTeams];

        for (int i = 0; i < NumberOfTeams; i++)
        {
            A_Side[i] = i + 1;
            B_Side[NumberOfTeams - i - 1] = i + 1;
            for (int j = 0; j < NumberOfTeams; j++)
            {
                PlayingCounter[i, j] = 0;
            }
        }
    }

    #endregion

    #region Private_M

    /// <summary>
    /// One circle-method step: A_Side[0] stays fixed and the rest rotate right by one, so [1,2,3,4]
    /// becomes [1,4,2,3]. The recursion shifts elements from the end inward, then puts the saved
    /// last value at index 1; call it with 1.
    /// </summary>
    private void rotate_A_Side(int AtPos)
    {
        if (AtPos == 1)
        {
            int temp = A_Side[A_Side.Length - 1];
            rotate_A_Side(AtPos + 1);
            A_Side[1] = temp;
        }
        else
        {
            if (AtPos < (A_Side.Length - 1))
            {
                rotate_A_Side(AtPos + 1);
            }

            A_Side[AtPos] = A_Side[AtPos - 1];
        }
    }

    /// <summary>
    /// Must run after rotate_A_Side. It shifts the first half left using the old values and fills
    /// the second half with the new A_Side's first half reversed, which keeps B_Side equal to
    /// A_Side reversed. Example: [4,3,2,1] becomes [3,2,4,1].
    /// </summary>
    public void rotate_B_Side()
    {
        for (int i = 0; i < (B_Side.Length) / 2; i++)
        {
            B_Side[i] = B_Side[i + 1];
        }

        for (int i = B_Side.Length / 2; i < B_Side.Length; i++)
        {
            B_Side[i] = A_Side[B_Side.Length / 2 - (i - (B_Side.Length / 2) + 1)];
        }
    }

    #endregion

    #endregion

    #region Logic

    /// <summary>
    /// Returns false and leaves the rotation unchanged once the last round has been reached.
    /// </summary>
    public bool NextRound()
    {
        if (NextRoundExists)
        {
            RoundCounter++;
            this.rotate_A_Side(1);
            rotate_B_Side();
            LogRound();
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Each pairing sits at two mirrored positions, so one meeting adds 2 to both [a,b] and [b,a].
    /// </summary>
    public void LogRound()
    {
        for (int i = 0; i < A_Side.Length; i++)
        {
            PlayingCounter[A_Side[i] - 1, B_Side[i] - 1]++;
            PlayingCounter[B_Side[i] - 1, A_Side[i] - 1]++;
        }
    }

    /// <summary>
    /// Rows and columns are slot number minus one, and each count is padded to three digits.
    /// </summary>
    public string GetCounters()
    {
        string RetVal = string.Empty;

        for (int i = 0; i < A_Side.Length; i++)
        {
            for (int j = 0; j < A_Side.Length; j++)
            {
                RetVal += string.Format(" {0:D3}", PlayingCounter[i, j]);
            }

            RetVal += Environment.NewLine;
        }

        return RetVal;
    }

    /// <summary>
    /// Maps slot k to the k-th team of GetClasificationOrder and appends the round's matches to
    /// PreprocessedStages. Which team gets which slot therefore depends on the classification order
    /// at creation time. The returned text lists every slot pair, including pairs with the dummy
    /// slot.
    /// </summary>
    public string GetCurrentRoundPreprocessed()
    {
        List<Match> auxMatchList = new List<Match>();
        var order = GetClasificationOrder();
        string RetVal = "Round #" + RoundCounter + " ";
        for (int i = 0; i < B_Side.Length; i++)
        {
            RetVal += string.Format("Team {0} - Team {1};", A_Side[i], B_Side[i]);
            // Skips pairs that involve the dummy slot, whose number exceeds the team count.
            if (A_Side[i] > order.Count || B_Side[i] > order.Count)
            {
                continue;
            }
            Match aux = new Match();
            aux.Local = order[A_Side[i] - 1];
            aux.Visitor = order[B_Side[i] - 1];
            auxMatchList.Add(aux);
        }

        PreprocessedStages.Add(auxMatchList);
        return RetVal;
    }

    #endregion
}
