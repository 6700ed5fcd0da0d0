/*
 * Binary-serializable save record holding a player's ID, skills and inventory entries. Static
 * helpers turn a list of these records into a Base64 string and back. Every other constructor
 * chains to the parameterless one, so a fresh skill set and an empty item list exist before its
 * own body runs.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.CustomizationSoccer.Assets;
using ElmeNex.Core.Utils;
using ElmeNex.CustomizationSoccer;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;

[System.Serializable]
public class PlayerModelDynamic
{
	public int ID;
    public SkillSet UserSkills;
    public List<InventoryItemDynamic> InventoryItems;
    public PlayerModelDynamic()
    {
        this.UserSkills = new SkillSet();
        this.InventoryItems = new List<InventoryItemDynamic>();
    }
    
    public PlayerModelDynamic(int id, SkillSet skills) : this()
    {
        this.ID = id;
        // Wraps the given skills in a new SkillSet, whereas the three-argument constructor keeps
        // the passed instance itself.
        this.UserSkills = new SkillSet(skills);
    }

    public PlayerModelDynamic(int id, InventoryItemDynamic itemID) : this()
    {
        this.ID = id;
        this.InventoryItems.Add(itemID);
    }

    public PlayerModelDynamic(int id, SkillSet skills, InventoryItemDynamic itemID) : this()
    {
        this.ID = id;
        this.UserSkills = skills;
        this.InventoryItems.Add(itemID);
    }

    /// <summary>
    /// Returns the first entry whose non-empty administration id matches under a culture-aware,
    /// case-insensitive comparison, or null when none does.
    /// </summary>
    public InventoryItemDynamic GetItemWithAdministrationId(string adminId)
    {
        foreach (InventoryItemDynamic item in InventoryItems)
        {
            if (string.IsNullOrEmpty(item.administrationId))
                continue;
            else if (item.administrationId.Equals(adminId, StringComparison.CurrentCultureIgnoreCase))
                return item;
        }
        
        return null;
    }
    
    /// <summary>
    /// Returns null only when the list's runtime type is not marked serializable; otherwise the
    /// BinaryFormatter output is Base64-encoded.
    /// </summary>
    public static string ToStringSerialization(List<PlayerModelDynamic> playerModelDynamic)
    {
        if (!playerModelDynamic.GetType().IsSerializable)
            return null;
        
        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(ms, playerModelDynamic);
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    /// <summary>
    /// Decoding goes through SaveDataSerializationBinder, so disallowed types throw, and a root
    /// object of any other type gives null.
    /// </summary>
    public static List<PlayerModelDynamic> FromStringDeserialization(string serializedString)
    {
        var toBytes = System.Convert.FromBase64String(serializedString);
        using (MemoryStream ms = new MemoryStream(toBytes))
        {
            List<PlayerModelDynamic> playerModelDynamic = new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(ms) as List<PlayerModelDynamic>;
            return playerModelDynamic;
        }
    }
}
