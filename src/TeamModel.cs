/*
 * A team of the team database: its players, division, quality, emblems, kits and stadium, and the
 * averages of its players' skills. The database holds one instance per team, and the modes compare
 * teams by reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class TeamModel
{
    public string ID;
    public string Name;
    public string AdministrationID;
    public int Division = 1;
    public float Quality;
    public List<PlayerModel> Players = new List<PlayerModel>();
    public AssetData EmblemRound;
    public AssetData EmblemFlat;
    public List<AssetData> Kit1 = new List<AssetData>();
    public List<AssetData> Kit2 = new List<AssetData>();
    public List<AssetData> Kit3 = new List<AssetData>();
    public List<AssetData> KitG = new List<AssetData>();
    public StadiumModel Stadium;

    #region AVERAGES

    /// <summary>
    /// The mean rating of the players' own (user) skills.
    /// </summary>
    public int UserTeamAverage
    {
        get { return Players.Count == 0 ? 0 : Mathf.RoundToInt((float)Players.Average(p => p.UserSkills.ExtrapolatedAverage)); }
    }

    /// <summary>
    /// The mean rating of the players' skills when the CPU plays them.
    /// </summary>
    public int CPUTeamAverage
    {
        get { return Players.Count == 0 ? 0 : Mathf.RoundToInt((float)Players.Average(p => p.CPUSkills.ExtrapolatedAverage)); }
    }

    /// <summary>
    /// Each skill at the rounded mean level of the players' user skills.
    /// </summary>
    public SkillSet UserTeamSkillSet
    {
        get { return AverageSkillSet(p => p.UserSkills); }
    }

    /// <summary>
    /// Each skill at the rounded mean level of the players' CPU skills.
    /// </summary>
    public SkillSet OpponentTeamSkillSet
    {
        get { return AverageSkillSet(p => p.CPUSkills); }
    }

    private SkillSet AverageSkillSet(Func<PlayerModel, SkillSet> skillsOf)
    {
        SkillSet average = new SkillSet();
        if (Players.Count == 0)
        {
            return average;
        }

        foreach (Skill skill in average.Skills)
        {
            skill.CurrentLevel = Mathf.RoundToInt((float)Players.Average(p => skillsOf(p).Skills[(int)skill.Type].CurrentLevel));
        }
        return average;
    }

    #endregion

    #region PLAYERS

    public PlayerModel SelectRandomPlayer()
    {
        return Players.Count == 0 ? null : Players[UnityEngine.Random.Range(0, Players.Count)];
    }

    /// <summary>
    /// A random star of the team, or any player when the team has no star.
    /// </summary>
    public PlayerModel SelectRandomStarPlayer()
    {
        List<PlayerModel> stars = Players.Where(p => p.Star).ToList();
        return stars.Count == 0 ? SelectRandomPlayer() : stars[UnityEngine.Random.Range(0, stars.Count)];
    }

    /// <summary>
    /// A new player of this team with a random look and random skills.
    /// </summary>
    public PlayerModel GenerateRadomPlayer(HeadSoccerAssetDatabase headSoccerAssetDatabase, bool hasAccesories)
    {
        return new PlayerModel(headSoccerAssetDatabase, ID, hasAccesories);
    }

    public bool Contains(int playerId)
    {
        return Players.Any(p => p.ID == playerId);
    }

    /// <summary>
    /// Adds the player; with joinTeam the player also takes this team as its own.
    /// </summary>
    public void AddPlayer(PlayerModel player, bool joinTeam = false)
    {
        if (joinTeam)
        {
            player.SetTeamID(ID);
        }
        Players.Add(player);
    }

    public void RemovePlayer(int playerId)
    {
        Players.RemoveAll(p => p.ID == playerId);
    }

    #endregion

    /// <summary>
    /// The team's group by quality, with the thresholds of Team.GroupQuality.
    /// </summary>
    public TeamGroup GetTeamGroup()
    {
        return (TeamGroup)new Team { Quality = Quality }.GroupQuality();
    }
}
