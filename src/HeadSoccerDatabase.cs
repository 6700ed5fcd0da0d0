/*
 * Holds the game's team list as a Unity asset and answers lookups over teams and over the players
 * inside them. Player queries flatten every team's Players into one sequence, and the first match
 * in team order then player order wins. Team lookups log an error and return null when nothing
 * matches, while player lookups return null without logging. The two Add methods find players by
 * numeric ID through GetPlayer and merge runtime data into the PlayerModel instances stored in
 * Teams.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Assertions;
using System.Linq;
using DebugTools;
using UnityEngine;
using ElmeNex;

[Serializable]
public class HeadSoccerDatabase : ScriptableObject
{
    /// <summary>
    /// Team order sets which team a lookup returns when two teams share an ID, administration ID or
    /// name.
    /// </summary>
    public List<TeamModel> Teams = new List<TeamModel>();

    /// <summary>
    /// Compares IDs exactly and returns the first team whose ID matches.
    /// </summary>
    public TeamModel GetTeamByID(string teamId)
    {
        TeamModel teamModel = Teams.FirstOrDefault(team => team.ID == teamId);
        if (teamModel == null)
        {
            Debugger.LogError("Team not found for team id: " + teamId);
            return null;
        }

        return teamModel;
    }

    /// <summary>
    /// Compares exactly, returns the first match, and logs and returns null on a miss.
    /// </summary>
    public TeamModel GetTeamByAdministrationID(string administrationId)
    {
        TeamModel teamModel = Teams.FirstOrDefault(team => team.AdministrationID == administrationId);
        if (teamModel == null)
        {
            Debugger.LogError("Team not found for team id: " + administrationId);
            return null;
        }

        return teamModel;
    }

    /// <summary>
    /// Name comparison is case-sensitive, unlike the player name lookup below.
    /// </summary>
    public TeamModel GetTeamByName(string teamName)
    {
        TeamModel teamModel = Teams.FirstOrDefault(team => team.Name == teamName);
        if (teamModel == null)
        {
            Debugger.LogError("Team not found for team name: " + teamName);
            return null;
        }

        return teamModel;
    }

    /// <summary>
    /// Draws only from teams in division 1, keeping players whose Star flag equals the star
    /// argument. Random.Range with int bounds excludes the upper bound, so the index is always in
    /// range; with 5 candidates it falls between 0 and 4. An empty candidate list makes the indexer
    /// throw.
    /// </summary>
    public PlayerModel GetRandomPlayer(bool star)
    {
        List<TeamModel> validTeams = Teams.Where(t => t.Division == 1).ToList();
        List<PlayerModel> returnList;
        if (star)
        {
            returnList = validTeams.SelectMany(validTeam => validTeam.Players,
                                            (validTeam, playerModel) => new {validTeam, playerModel})
                                .Where(a => a.playerModel.Star)
                                .Select(a => a.playerModel)
                                .ToList();
        }
        else
        {
            returnList = validTeams.SelectMany(validTeam => validTeam.Players,
                                            (validTeam, playerModel) => new {validTeam, playerModel})
                                .Where(a => !a.playerModel.Star)
                                .Select(a => a.playerModel)
                                .ToList();
        }

        return returnList[UnityEngine.Random.Range(0, returnList.Count)];
    }

    /// <summary>
    /// Returns null when no player in any team has this ID.
    /// </summary>
    public PlayerModel GetPlayer(int id)
    {
        PlayerModel playerModelReturn = new PlayerModel();
        playerModelReturn = Teams
            .SelectMany(team => team.Players, (team, playerModel) => new {team, playerModel})
            .Where(a => a.playerModel.ID == id)
            .Select(a => a.playerModel)
            .FirstOrDefault();
        return playerModelReturn;
    }

    /// <summary>
    /// Matches the name ignoring case with an ordinal comparison, so "smith" finds "Smith".
    /// </summary>
    public PlayerModel GetPlayer(string name)
    {
        PlayerModel playerModelReturn = new PlayerModel();
        playerModelReturn = Teams
            .SelectMany(team => team.Players, (team, playerModel) => new {team, playerModel})
            .Where(a => string.Equals(a.playerModel.Name, name, StringComparison.OrdinalIgnoreCase))
            .Select(a => a.playerModel)
            .FirstOrDefault();
        return playerModelReturn;
    }

    /// <summary>
    /// The bound is inclusive: with average 80, a player whose ExtrapolatedAverage is 80 is
    /// included. Results follow team order and then player order.
    /// </summary>
    public List<PlayerModel> GetPlayersWithAverageEqualOrHigher(int average)
    {
        List<PlayerModel> returnPlayerModels = new List<PlayerModel>();
        foreach (TeamModel team in Teams)
        {
            foreach (PlayerModel player in team.Players)
            {
                if (player.CPUSkills.ExtrapolatedAverage >= average)
                {
                    returnPlayerModels.Add(player);
                }
            }
        }
        return returnPlayerModels;
    }

    /// <summary>
    /// Matches the administration ID ignoring case, and returns null when there is no match.
    /// </summary>
    public PlayerModel GetPlayerFromAdmin(string administrationId)
    {
        PlayerModel playerModelReturn = new PlayerModel();
        playerModelReturn = Teams
            .SelectMany(team => team.Players, (team, playerModel) => new {team, playerModel})
            .Where(a => string.Equals(a.playerModel.AdministrationID, administrationId, StringComparison.OrdinalIgnoreCase))
            .Select(a => a.playerModel)
            .FirstOrDefault();

        return playerModelReturn;
    }

    /// <summary>
    /// Skips entries whose ID matches no player without reporting it. Several entries with the same
    /// ID are all applied, in list order.
    /// </summary>
    public void AddPlayerModelDynamicData(List<PlayerModelDynamic> playerModelDynamics)
    {
        foreach (PlayerModelDynamic pmd in playerModelDynamics)
        {
            PlayerModel player = GetPlayer(pmd.ID);
            if (player != null)
            {
                player.AddDynamicData(pmd);
            }
        }
    }

    /// <summary>
    /// Same lookup and skip rule as AddPlayerModelDynamicData, but each match is handed to
    /// AddDynamicPartsData.
    /// </summary>
    public void AddPlayerModelDynamicPartsData(List<PlayerModelDynamicParts> playerModelDynamicParts)
    {
        foreach (PlayerModelDynamicParts pmd in playerModelDynamicParts)
        {
            PlayerModel player = GetPlayer(pmd.ID);
            if (player != null)
            {
                player.AddDynamicPartsData(pmd);
            }
        }
    }
}
