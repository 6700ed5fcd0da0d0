/*
 * Represents one fixture between two teams, saved as team IDs and scores, and simulates its
 * result. Simulate picks the winning side (0 for Local, 1 for Visitor) with a draw weighted by
 * team Quality. The mode- and phase-specific tweak methods may override that pick for the
 * candidate teams stored on the Blackboard slot. It then rolls the winner's score and a lower or
 * equal loser score. Local and Visitor must be set before saving, simulating or reading Winner on
 * a decided match, since those paths read their ID or Quality.
 */
using System;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data;
using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;

[DataClass("HSMATCH", 0u, 0u)]
public class Match : DataContainer
{
    public Match()
    {
        // Both scores start at -1, so an unplayed match counts as level and Winner gives an empty
        // string until Simulate replaces them.
        ScoreLocal = -1;
        ScoreVisitor = -1;
    }

    #region DATA ACCESS

    /// <summary>
    /// Saved form of Local. Writing stores the team ID, and reading a non-empty ID resolves the
    /// TeamModel from the database; an empty or null ID leaves Local unchanged.
    /// </summary>
    [Data("Local", 0u, "", false, null, false, false, "")]
    protected string _Local
    {
        get
        {
            return this.Local.ID;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.Local = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(value);
            }
        }
    }

    public TeamModel Local
    {
        get;
        set;
    }

    /// <summary>
    /// Same scheme as _Local, for the visiting team.
    /// </summary>
    [Data("Visitor", 0u, "", false, null, false, false, "")]
    protected string _Visitor
    {
        get
        {
            return this.Visitor.ID;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                this.Visitor = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(value);
            }
        }
    }

    public TeamModel Visitor
    {
        get;
        set;
    }

    [Data("ScoreLocal", 0u, 0, false, null, false, false, "")]
    public int ScoreLocal
    {
        get;
        set;
    }

    [Data("ScoreVisitor", 0u, 0, false, null, false, false, "")]
    public int ScoreVisitor
    {
        get;
        set;
    }

    /// <summary>
    /// ID of the team with the higher score, or an empty string on a draw, including the unplayed
    /// -1 to -1 state.
    /// </summary>
    public string Winner
    {
        get
        {
            if (ScoreVisitor > ScoreLocal)
            {
                return this.Visitor.ID;
            }
            else if (ScoreVisitor < ScoreLocal)
            {
                return this.Local.ID;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    #endregion

    #region SIMULATION

    /// <summary>
    /// The checks form one else-if chain, so when both candidates meet, Candidate 2 is tested first
    /// and its side wins. A match without either candidate keeps the Quality raffle.
    /// </summary>
    private int TweakTheSimulationForTheLeagueInGroupStage()
    {
        int tweakTheSimulation = raffle();

        // Candidate 2
        if (Local.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForTournament)
        {
            tweakTheSimulation = 0;
        }
        else if (Visitor.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForTournament)
        {
            tweakTheSimulation = 1;
        }

        // Candidate 1
        else if (Local.ID == Singleton<Blackboard>.Instance.slot.Candidate1ForTournament)
        {
            tweakTheSimulation = 0;
        }
        else if (Visitor.ID == Singleton<Blackboard>.Instance.slot.Candidate1ForTournament)
        {
            tweakTheSimulation = 1;
        }

        return tweakTheSimulation;
    }

    /// <summary>
    /// Returns 0 for a Local win and 1 for a Visitor win, and may rewrite allowTie. The Candidate 1
    /// block is a separate if after the Candidate 2 block, so when both candidates meet, Candidate
    /// 1's outcome replaces Candidate 2's.
    /// </summary>
    private int TweakTheSimulationForTheLeague(ref bool allowTie)
    {
        int tweakTheSimulation = raffle();

        // Candidate 2
        if (Local.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForLeague)
        {
            if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
            {
                tweakTheSimulation = 0;
            }
            else
            {
                // Draws an integer from 0 to 100, because int Range excludes its maximum. Values
                // above 15 (85 of the 101) give Candidate 2 the win, the rest give it to the
                // opponent, and either way the loser's score may end level.
                tweakTheSimulation = UnityEngine.Random.Range(0, 100 + 1);
                if (tweakTheSimulation > 15)
                {
                    tweakTheSimulation = 0;
                }
                else
                {
                    tweakTheSimulation = 1;
                }
                allowTie = true;
            }
        }
        else if (Visitor.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForLeague)
        {
            if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
            {
                tweakTheSimulation = 1;
            }
            else
            {
                Debugger.LogDebug(" ------ TWEAKING MATCH OF CANDIDATE 2: " + Local.ID + " - " + Visitor.ID, LogColor.White, LogStyle.Default);
                tweakTheSimulation = UnityEngine.Random.Range(0, 100 + 1);
                if (tweakTheSimulation > 15)
                {
                    tweakTheSimulation = 1;
                }
                else
                {
                    tweakTheSimulation = 0;
                }
                allowTie = true;
            }
        }

        // Candidate 1
        if (!string.IsNullOrEmpty(Singleton<Blackboard>.Instance.slot.Candidate1ForLeague))
        {
            if (Singleton<Blackboard>.Instance.slot.Candidate1ForLeague == this.Local.ID)
            {
                if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
                {
                    tweakTheSimulation = 0;
                }
                else
                {
                    Debugger.LogDebug(" ------ TWEAKING MATCH OF CANDIDATE 1: " + Local.ID + " - " + Visitor.ID, LogColor.White, LogStyle.Default);
                    // Reseeds Unity's shared generator before reading Random.value, which also
                    // changes every later random draw. Because value lies between 0 and 1, the
                    // roll is an integer from 0 to 100.
                    UnityEngine.Random.seed = UnityEngine.Random.Range(0, 1000 + 1);
                    tweakTheSimulation = (int)(UnityEngine.Random.value * 100f);
                    if (Singleton<Blackboard>.Instance.slot.Candidate1ForLeague == Singleton<Blackboard>.Instance.slot.CurrentLeague.GetClasificationOrder()[0].ID)
                    {
                        // Rolls above 5 give Candidate 1 the win with no draw allowed. A roll from
                        // 0 to 5 gives the win to the opponent and allows a tie, so a roll of 4
                        // ends with Candidate 1 level or behind.
                        if (tweakTheSimulation > 5)
                        {
                            tweakTheSimulation = 0;
                            allowTie = false;
                        }
                        else
                        {
                            tweakTheSimulation = 1;
                            allowTie = true;
                        }
                    }
                    else
                    {
                        if (tweakTheSimulation > 5)
                        {
                            tweakTheSimulation = 0;
                            allowTie = false;
                        }
                        else
                        {
                            tweakTheSimulation = 1;
                            allowTie = true;
                        }
                    }
                }
            }
            else if (Singleton<Blackboard>.Instance.slot.Candidate1ForLeague == this.Visitor.ID)
            {
                // Mirror of the Local branch with 0 and 1 swapped, because Candidate 1 is the
                // visitor here.
                if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
                {
                    tweakTheSimulation = 1;
                }
                else
                {
                    Debugger.LogDebug(" ------ TWEAKING MATCH OF CANDIDATE 1: " + Local.ID + " - " + Visitor.ID, LogColor.White, LogStyle.Default);
                    UnityEngine.Random.seed = UnityEngine.Random.Range(0, 1000 + 1);
                    tweakTheSimulation = (int)(UnityEngine.Random.value * 100f);
                    if (Singleton<Blackboard>.Instance.slot.Candidate1ForLeague == Singleton<Blackboard>.Instance.slot.CurrentLeague.GetClasificationOrder()[0].ID)
                    {
                        if (tweakTheSimulation > 5)
                        {
                            tweakTheSimulation = 1;
                            allowTie = false;
                        }
                        else
                        {
                            tweakTheSimulation = 0;
                            allowTie = true;
                        }
                    }
                    else
                    {
                        if (tweakTheSimulation > 5)
                        {
                            tweakTheSimulation = 1;
                            allowTie = false;
                        }
                        else
                        {
                            tweakTheSimulation = 0;
                            allowTie = true;
                        }
                    }
                }
            }
        }

        return tweakTheSimulation;
    }

    /// <summary>
    /// Unlike the group-stage method, the Candidate 1 checks are a separate if, so when both
    /// candidates meet, Candidate 1's side wins.
    /// </summary>
    private int TweakTheSimulationForTheTournament()
    {
        int tweakTheSimulation = raffle();

        // Candidate 2
        if (Local.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForTournament)
        {
            tweakTheSimulation = 0;
        }
        else if (Visitor.ID == Singleton<Blackboard>.Instance.slot.Candidate2ForTournament)
        {
            tweakTheSimulation = 1;
        }

        // Candidate 1
        if (Local.ID == Singleton<Blackboard>.Instance.slot.Candidate1ForTournament)
        {
            tweakTheSimulation = 0;
        }
        else if (Visitor.ID == Singleton<Blackboard>.Instance.slot.Candidate1ForTournament)
        {
            tweakTheSimulation = 1;
        }

        return tweakTheSimulation;
    }

    /// <summary>
    /// Simulate this match setting different results for the getting winner cases
    /// </summary>
    public void Simulate(bool allowTie)
    {
        // Default pick from team Quality. Each tweak method draws its own raffle, so this value is
        // used only when no branch below applies, such as a tournament phase not in the list.
        int teamWhoWins = raffle();

        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League)
        {
            // Passed by ref so the league tweak can switch ties on or off for this one result.
            teamWhoWins = TweakTheSimulationForTheLeague(ref allowTie);
        }
        else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.GroupStage)
        {
            teamWhoWins = TweakTheSimulationForTheLeagueInGroupStage();
            // Group-stage matches and the listed knockout rounds never end level, whatever the
            // caller passed.
            allowTie = false;
        }
        else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.RoundOf16 ||
                Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal ||
                Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.SemiFinal)
            {
                teamWhoWins = TweakTheSimulationForTheTournament();
                allowTie = false;
            }
        }

        // The winner's score is 0 to 8. With ties allowed, the loser gets at most that score, so 0
        // to 0 or 3 to 3 can occur. Otherwise a winner score of zero is raised to 1 and the loser
        // gets strictly less, so 0 becomes 1 to 0.
        if (teamWhoWins == 0)
        {
            ScoreLocal = calculateScore();
            if (allowTie)
            {
                ScoreVisitor = calculateScoreUnderOrEqual(ScoreLocal);
            }
            else
            {
                if (ScoreLocal == 0)
                {
                    ScoreLocal++;
                }
                ScoreVisitor = calculateScoreUnderNotEqual(ScoreLocal);
            }
        }
        else
        {
            ScoreVisitor = calculateScore();
            if (allowTie)
            {
                ScoreLocal = calculateScoreUnderOrEqual(ScoreVisitor);
            }
            else
            {
                if (ScoreVisitor == 0)
                {
                    ScoreVisitor++;
                }

                ScoreLocal = calculateScoreUnderNotEqual(ScoreVisitor);
            }
        }
    }

    /// <summary>
    /// Determines whether the match contains a team.
    /// </summary>
    /// <param name="team">The team to search for.</param>
    /// <returns>Whether the match contains the team.</returns>
    public bool ContainsTeam(TeamModel team)
    {
        // Compares by ID, so a different TeamModel instance with the same ID counts as a match; a
        // null team gives false.
        return team != null && (team.ID == Local.ID || team.ID == Visitor.ID);
    }

    /// <summary>
    /// Int Range excludes its maximum, so scores run from 0 to 8.
    /// </summary>
    private int calculateScore()
    {
        return UnityEngine.Random.Range(0, 9);
    }

    /// <summary>
    /// Redraws by recursion until the draw is at most score. With score 0 only one of nine values
    /// is accepted, which takes nine draws on average.
    /// </summary>
    private int calculateScoreUnderOrEqual(int score)
    {
        var result = UnityEngine.Random.Range(0, 9);

        if (result > score)
        {
            return calculateScoreUnderOrEqual(score);
        }
        
        return result;
    }

    /// <summary>
    /// Needs a score of at least 1. A score of 1 returns 0 at once, and larger scores redraw until
    /// the draw is below score. A score of 0 could never accept a draw, which is why Simulate
    /// raises a zero winner score first.
    /// </summary>
    private int calculateScoreUnderNotEqual(int score)
    {
        var result = UnityEngine.Random.Range(0, 9);

        if (score == 1)
        {
            return 0;
        }
        
        if (result >= score)
        {
            return calculateScoreUnderNotEqual(score);
        }

        return result;
    }

    /// <summary>
    /// Weighted choice between Local (0) and Visitor (1) in proportion to Quality. With qualities 3
    /// and 1 the sum is 4: a draw below 3 gives 0, about three times in four, and any other draw
    /// leaves index at -1, which becomes 1.
    /// </summary>
    private int raffle()
    {
        int index = -1;
        float[] fights = { Local.Quality, Visitor.Quality };
        float sum = 0f;
        for (int i = 0; i < fights.Length; i++)
        {
            sum += fights[i];
        }
        float rand = UnityEngine.Random.Range(0, sum);
        float sumTmp = 0f;
        for (int i = 0; i < fights.Length - 1; i++)
        {
            sumTmp = sumTmp + fights[i];
            if (rand < sumTmp) index = i;
        }
        if (index == -1) index = fights.Length - 1;
        return index;
    }

    #endregion
}
