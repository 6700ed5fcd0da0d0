/*
 * Describes a rival from the skill editor data and turns it into a PlayerModel on demand.
 * PlayerModel looks the key up in the blackboard's Datagame, resolves its parts to asset data, and
 * combines them with the team ID, the gender and a SkillSet built from level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using JsonFx.Json;
using UnityEngine;
using Random = UnityEngine.Random;
using Enumerable = System.Linq.Enumerable;

/// <summary>
///  @description Information about the level with data from Skill Editor
/// </summary>
/// 
[Serializable]
public class RivalEditorModel
{
    private const string GENDERMALE = "Male";
    private const string GENDERFEMALE = "Female";
    public int level;
    public string playerEditor;
    public string power;
    public string team;

    /// <summary>
    /// Default constructor required for JSON Serialization.
    /// </summary>
    public RivalEditorModel()
    {

    }

    /// <summary>
    /// Builds a new PlayerModel on each access, so repeated reads give separate instances with
    /// different random numbers; Random.Range with int bounds gives 0 to 999. An unknown key logs a
    /// warning and returns null.
    /// </summary>
    public PlayerModel PlayerModel
    {
        get
        {
            DatagameRivalModel rival = Singleton<Blackboard>.Instance.Datagame.GetPlayerWithKey(playerEditor);

            if (rival != null)
            {
                List<InventoryItem> parts = rival.GetPlayerParts();

                List<AssetData> list = parts.Select(inventoryItem => Singleton<InventoryManager>.Instance.Database.GetAssetData(inventoryItem)).ToList();

                PlayerModel playerModel = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, GetTeamID(),
                      GetPlayerGender(rival), Int32.MinValue, rival.name, false, false,
                      Random.Range(0, 1000), new SkillSet(level), rival.skin, list, false, true, true);

                Debugger.LogInfo(string.Format("Player average: {0}", playerModel.CPUSkills.ExtrapolatedAverage));

                return playerModel;
            }

            Debugger.LogWarning(string.Format("Player {0} not found. Aborting.", playerEditor));
            return null;
        }
    }

    public override string ToString()
    {
        return string.Format("Player editor: {0}. Level: {1}. Power up: {2}. Team: {3}.", playerEditor, level, power, team);
    }

    /// <summary>
    /// Maps the admin team id to the database team ID, or to null when no team matches.
    /// </summary>
    private string GetTeamID()
    {
        TeamModel model = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByAdministrationID(team);

        return model != null ? model.ID : null;
    }

    /// <summary>
    /// The gender text is matched without regard to case, so "FEMALE" gives Female; anything
    /// matching neither value falls back to Male with a warning.
    /// </summary>
    private GenderType GetPlayerGender(DatagameRivalModel rival)
    {
        if (string.Equals(rival.gender.ToLower(), GENDERMALE, StringComparison.CurrentCultureIgnoreCase))
        {
            return GenderType.Male;
        }
        if (string.Equals(rival.gender.ToLower(), GENDERFEMALE, StringComparison.CurrentCultureIgnoreCase))
        {
            return GenderType.Female;
        }
        Debugger.LogWarning(string.Format("Gender not found for player {0}. Returning Male gender.", rival.key));
        return GenderType.Male;
    }
}
