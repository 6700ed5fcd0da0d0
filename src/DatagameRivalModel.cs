/*
 * Holds one rival definition from the admin data and turns its element list into inventory items.
 * GetPlayerParts returns one entry per element, in list order, with null for any element whose
 * entry is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
///  @description Model that contains players editor from admin
/// </summary>
/// 
[Serializable]
public class DatagameRivalModel
{
    public bool enabled;

    private const char CHARSEPARATOR = '-';
    public string gender;
    public string key;
    public string name;
    public string skin;
    public List<ElementEditor> elements_color_editor;

    public List<InventoryItem> GetPlayerParts()
    {
        return elements_color_editor.Select(elem => elem.Get()).ToList();
    }
}
