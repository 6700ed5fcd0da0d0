using System;
using System.Linq;
using UnityEngine;
using DebugTools;
using ElmeNex.Core.Utils;

/// <summary>
///  @description Information about the rival with data from AdminPanel
/// </summary>
/// 
[Serializable]
public class RivalModel
{
    public string player;
    public string power;

    private const char splitParameter = '_'; //the parameter is on the format: position_name_lastname

    /// <summary>
    /// Default constructor required for JSON Serialization.
    /// </summary>
    public RivalModel()
    {
        
    }

    public PlayerModel PlayerModel
    {
        get
        {
            return HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetPlayerFromAdmin(player);
        }
    }

    private string GetPlayerModelName()
    {
        if (String.IsNullOrEmpty(player))
        {
            Debugger.LogWarning("Looking for a nameless player.");

            return String.Empty;
        }

        string[] splittedModelName = player.Split(splitParameter);

        if (splittedModelName.Length < 2)
        {
            Debugger.LogError("The player was not in the expected format: pos_name");

            return string.Empty;
        }

        //we need to remove the position from the model name
        string pModelName = string.Empty;
        for (int i = 0; i < splittedModelName.Length; i++)
        {
            string word = splittedModelName[i];
            //this position means: pos here
            if (word == splittedModelName.First())
            {
                continue;
            }

            //this means: name here
            if (word == splittedModelName[1])
            {
                pModelName = string.Format("{0}", word);
            }
                //this means: last name here
            else if (word == splittedModelName.Last())
            {
                pModelName = string.Format("{0} {1}", pModelName, word);
            }
            else
            {
                pModelName = string.Format("{0} {1} ", pModelName, word);
            }
        }

        return pModelName;
    }
}
