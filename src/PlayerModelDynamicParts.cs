/*
 * Extends the player save record with name, team, gender, skin, body parts and role flags. It can
 * turn itself into a PlayerModel using the asset database held by HeadSoccerDatabaseManager. Its
 * static helpers mirror the base ones but work on lists of this type. A list saved here must be
 * loaded with this class's FromStringDeserialization, because the base loader's as-cast to
 * List<PlayerModelDynamic> would give null.
 */
using System.Collections.Generic;
using ElmeNex.CustomizationSoccer;
using ElmeNex.CustomizationSoccer.Assets;
using ElmeNex.Core.Utils;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

[System.Serializable]
public class PlayerModelDynamicParts : PlayerModelDynamic
{
    public string Name;
    public string TeamID;
    public GenderType Gender;
    public string Skin;
    public List<AssetData> Parts;
    public bool IsPlaceholder;
    public bool Goalkeeper;
    public bool Star;

    /// <summary>
    /// Skills go to the base constructor, which wraps them in a new SkillSet, while the parts list
    /// is stored as given.
    /// </summary>
    public PlayerModelDynamicParts(string name, int id, GenderType gender, string skin, string teamId,
                                   SkillSet skills, List<AssetData> parts,
                                   bool isPlaceholder, bool goalkeeper, bool star) :
                                   base(id, skills)
    {
        this.Name = name;
        this.TeamID = teamId;
        this.Gender = gender;
        this.Skin = skin;
        this.Parts = parts;
        this.IsPlaceholder = isPlaceholder;
        this.Goalkeeper = goalkeeper;
        this.Star = star;
    }

    /// <summary>
    /// Reads the database singleton, so that manager must exist when this is called. ID, name,
    /// team, gender, skills, skin and parts are passed straight through.
    /// </summary>
    public PlayerModel ToPlayerModel()
    {
        return new PlayerModel(ElmeNex.Core.Utils.Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase, this.TeamID, this.Gender, this.ID,
                               this.Name, Goalkeeper, this.Star, 1, this.UserSkills, this.Skin, this.Parts,
                               this.IsPlaceholder, false, false);
    }

    public static string ToStringSerialization(List<PlayerModelDynamicParts> playerModelDynamicParts)
    {
        if (!playerModelDynamicParts.GetType().IsSerializable)
            return null;

        using (MemoryStream ms = new MemoryStream())
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(ms, playerModelDynamicParts);
            return System.Convert.ToBase64String(ms.ToArray());
        }
    }

    public static List<PlayerModelDynamicParts> FromStringDeserialization(string serializedString)
    {
        var toBytes = System.Convert.FromBase64String(serializedString);
        using (MemoryStream ms = new MemoryStream(toBytes))
        {
            List<PlayerModelDynamicParts> playerModelDynamicParts = new BinaryFormatter { Binder = new SaveDataSerializationBinder() }.Deserialize(ms) as List<PlayerModelDynamicParts>;
            return playerModelDynamicParts;
        }
    }
}
