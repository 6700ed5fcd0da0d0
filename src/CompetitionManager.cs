/*
 * Drives league, tournament and survival play by keeping the active competition in the Blackboard
 * singleton's save slot and copying each next match's teams and players onto the Blackboard.
 * League and tournament follow the same order of calls: Create builds the competition and marks it
 * active, GetNew…Match fills UserTeam, UserPlayer, OpponentTeam and OpponentPlayer, Simulate runs
 * the fixtures and raises an event, and Delete deactivates it. Survival only has the create and
 * next-match steps. GetTeams and raffle pick participants, one by ascending CPU average and one by
 * weighted random draw.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompetitionManager
{
    //Event Handler to Simulate League
    public event Action OnLeagueSimulated;
    //Event Handler to Simulate Tournament
    public event Action OnTournamentSimulated;

    public bool SimulatingTheWholeLeague;
        

    /// <summary>
    /// Saves the Blackboard's current UserPlayer on the new league so later match requests can
    /// restore it. The new league replaces whatever league the slot held before.
    /// </summary>
    public void CreateLeague(int numTeams, Tiers tier, TeamModel playerTeam = null)
    {
        Singleton<Blackboard>.Instance.slot.CurrentLeague = new League(TypeLeague.Standard, numTeams, tier, playerTeam);
        Singleton<Blackboard>.Instance.slot.CurrentLeague.PlayerTeam = playerTeam;
        Singleton<Blackboard>.Instance.slot.CurrentLeague.UserPlayer = Singleton<Blackboard>.Instance.UserPlayer;
        Singleton<Blackboard>.Instance.slot.CurrentLeague.Active = true;
        Singleton<SingletonAnalyticsManager>.Instance.DesignNewLeagueStarted();
    }

    //Choose new LeagueMatch and write on Blackboard
    public void GetNewLeagueMatch(League league)
    {
        // The match comes from the league argument, not necessarily the slot's CurrentLeague. Its
        // Local side becomes the user's team and Visitor the opponent.
        Match league_match = league.GetNextMatchForUser();

        Singleton<Blackboard>.Instance.UserTeam = league_match.Local;

        // The user player is read from the tournament or from the slot's league, depending on game
        // mode. It falls back to the Blackboard's existing UserPlayer when that competition is
        // inactive or stored none.
        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament)
        {
            Singleton<Blackboard>.Instance.UserPlayer = Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.UserPlayer != null ? Singleton<Blackboard>.Instance.slot.CurrentTournament.UserPlayer : Singleton<Blackboard>.Instance.UserPlayer;
        }
        else
        {
            Singleton<Blackboard>.Instance.UserPlayer = Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && Singleton<Blackboard>.Instance.slot.CurrentLeague.UserPlayer != null ? Singleton<Blackboard>.Instance.slot.CurrentLeague.UserPlayer : Singleton<Blackboard>.Instance.UserPlayer;
        }

        Singleton<Blackboard>.Instance.OpponentTeam = league_match.Visitor;
        // The opponent player is drawn at random from the visitor team on every call, so repeated
        // calls can give different opponents.
        Singleton<Blackboard>.Instance.OpponentPlayer = Singleton<Blackboard>.Instance.OpponentTeam.SelectRandomPlayer();
    }

    //Simulate all matches of league and get the result of the user match (blackboard)
    public bool SimulateLeague(Match playerMatch = null)
    {
        // An inactive league returns false and does not raise OnLeagueSimulated, unlike
        // SimulateTournament.
        if (!Singleton<Blackboard>.Instance.slot.CurrentLeague.Active)
        {
            return false;
        }

        // playerMatch may be null. The returned flag is whatever League.Simulate reports.
        bool havePropmoted = Singleton<Blackboard>.Instance.slot.CurrentLeague.Simulate(playerMatch);
        OnLeagueSimulated?.Invoke();
        return havePropmoted;
    }

    public void DeleteLeague()
    {
        // Only the prize flag and the active flag change; the league object stays in the slot.
        Singleton<Blackboard>.Instance.slot.LeagueEndedAndPrizeNotReceived = false;
        Singleton<Blackboard>.Instance.slot.CurrentLeague.Active = false;
    }

    public void CreateTournament(TournamentType type, Tiers tier, TeamModel playerTeam = null)
    {
        // Mirrors CreateLeague: it stores the Blackboard UserPlayer on the tournament and reports
        // a new cup to analytics.
        Singleton<Blackboard>.Instance.slot.CurrentTournament = new Tournament(type, playerTeam, tier);
        Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam = playerTeam;
        Singleton<Blackboard>.Instance.slot.CurrentTournament.UserPlayer = Singleton<Blackboard>.Instance.UserPlayer;
        Singleton<Blackboard>.Instance.slot.CurrentTournament.Active = true;
        Singleton<SingletonAnalyticsManager>.Instance.DesignNewCupStarted();
    }

    //Choose new TourmanetMatch and write on Blackboard
    public void GetNewTournamentMatch()
    {
        // Unlike GetNewLeagueMatch, this always uses the slot's CurrentTournament and ignores game
        // mode.
        Match tournament_match = Singleton<Blackboard>.Instance.slot.CurrentTournament.GetNextMatchForUser();
        Singleton<Blackboard>.Instance.UserTeam = tournament_match.Local;
        Singleton<Blackboard>.Instance.UserPlayer = Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.UserPlayer != null ? Singleton<Blackboard>.Instance.slot.CurrentTournament.UserPlayer : Singleton<Blackboard>.Instance.UserPlayer;
        Singleton<Blackboard>.Instance.OpponentTeam = tournament_match.Visitor;
        Singleton<Blackboard>.Instance.OpponentPlayer = Singleton<Blackboard>.Instance.OpponentTeam.SelectRandomPlayer();
    }

    //Simulate all matches of tournament
    public void SimulateTournament(Match playerMatch = null)
    {
        // OnTournamentSimulated and the log line still run when the tournament is inactive and
        // nothing was simulated.
        if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Active)
        {
            Singleton<Blackboard>.Instance.slot.CurrentTournament.Simulate(playerMatch);
        }
        OnTournamentSimulated?.Invoke();
        Debugger.LogDebug("Tournament simulation completed.");
    }

    public void DeleteTournament()
    {
        Singleton<Blackboard>.Instance.slot.TournamentEndedAndPrizeNotReceived = false;
        Singleton<Blackboard>.Instance.slot.CurrentTournament.Active = false;
    }

    public void CreateSurvival(TeamModel playerTeam)
    {
        // Unlike league and tournament, this stores no UserPlayer and sends no analytics event.
        Singleton<Blackboard>.Instance.slot.CurrentSurvival = new Survival(playerTeam);
        Singleton<Blackboard>.Instance.slot.CurrentSurvival.Active = true;
    }

    //Choose new SurvivalMatch and write on Blackboard
    public void GetNewSurvivalMatch()
    {
        PlayerModel player;
        // GetNewMatch may return a chosen opponent player through the out parameter. The match is
        // also kept in the slot as CurrentSurvivalMatch.
        Singleton<Blackboard>.Instance.slot.CurrentSurvivalMatch = Singleton<Blackboard>.Instance.slot.CurrentSurvival.GetNewMatch(out player);

        Singleton<Blackboard>.Instance.UserTeam = Singleton<Blackboard>.Instance.slot.CurrentSurvivalMatch.Local;
        Singleton<Blackboard>.Instance.OpponentTeam = Singleton<Blackboard>.Instance.slot.CurrentSurvivalMatch.Visitor;
        // A null out player falls back to a random player from the visitor team. UserPlayer is
        // left unchanged.
        Singleton<Blackboard>.Instance.OpponentPlayer = player ?? Singleton<Blackboard>.Instance.OpponentTeam.SelectRandomPlayer();
    }

    public List<TeamModel> GetTeams(int numTeams, TeamModel playerTeam = null)
    {
        // Teams are sorted by ascending CPUTeamAverage, so the lowest-average division-1 teams are
        // taken first.
        TeamModel[] teamsArray = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.ToArray();
        var teams = new List<TeamModel>(teamsArray.OrderBy(team => team.CPUTeamAverage));

        var selectedTeams = new List<TeamModel>();
        // The player's team, when given, takes the first place and counts toward numTeams; its
        // division is not checked.
        if (playerTeam != null)
            selectedTeams.Add(playerTeam);

        // The counter wraps to 0 at the end of the list and scanning restarts, while Contains
        // skips teams already picked. Example: numTeams 4 with a player team gives the player team
        // plus the three lowest-average division-1 teams other than it.
        int counter = 0;
        do
        {
            if (counter == teams.Count)
                counter = 0;

            if (!selectedTeams.Contains(teams[counter]) && teams[counter].Division == 1)
                selectedTeams.Add(teams[counter]);

            counter++;
        } while (selectedTeams.Count < numTeams);

        return selectedTeams;
    }

    /// <summary>
    /// Weighted random pick that uses WeightForLeague when competition is "league" and
    /// WeightForTournament for any other string. It recurses, removing picked teams from
    /// avaiableTeams, until selectedTeams reaches numOfTeamsNeeded.
    /// </summary>
    private void raffle(int numOfTeamsNeeded, string competition, ref List<Team> selectedTeams, ref List<Team> avaiableTeams)
    {
        float totalWeight = 0;
        for (int i = 0; i < avaiableTeams.Count; i++)
        {
            if (competition == "league")
            {
                totalWeight += avaiableTeams[i].WeightForLeague;
            }
            else
            {
                totalWeight += avaiableTeams[i].WeightForTournament;
            }
        }
        // The float overload of Random.Range includes both ends, so randomValue lies in [0,
        // totalWeight].
        float randomValue = UnityEngine.Random.Range(0, totalWeight);
        float sum = 0;
        // The loop stops before the last team and adds every visited team whose running sum
        // exceeds randomValue. Example: with weights 1, 2, 3 and randomValue 2.5, the sums are 1
        // then 3, so only the second team is added and the third is never visited.
        for (int i = 0; i < avaiableTeams.Count - 1; i++)
        {
            if (competition == "league")
            {
                sum += avaiableTeams[i].WeightForLeague;
            }
            else
            {
                sum += avaiableTeams[i].WeightForTournament;
            }
            if (randomValue < sum)
            {
                if (selectedTeams.Count <= numOfTeamsNeeded)
                {
                    selectedTeams.Add(avaiableTeams[i]);
                }
            }
        }
        // Removal relies on Team.Equals, which compares teams by ID.
        if (selectedTeams.Count < numOfTeamsNeeded)
        {
            for (int i = 0; i < selectedTeams.Count; i++)
            {
                avaiableTeams.Remove(selectedTeams[i]);
            }
            raffle(numOfTeamsNeeded, competition, ref selectedTeams, ref avaiableTeams);
        }
    }
}
