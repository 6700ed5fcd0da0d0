using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
///  @description Model that contains players editor from admin to define players
/// </summary>
/// 
[Serializable]
public class DatagameModel
{
    public List<DatagameRivalModel> players_editor;

    public DatagameRivalModel GetPlayerWithKey(string key)
    {
        return players_editor.FirstOrDefault(p => p.key == key);
    }
}
