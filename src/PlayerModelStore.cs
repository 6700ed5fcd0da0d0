/*
 * Holds a saveable snapshot of a player model. The copying constructor takes identity, flags, user
 * skills, skin and one AssetDataStore per part from a PlayerModel, and ToString lists those values
 * one per line. The static pair turns a list of stores into Base64-wrapped UTF-8 JSON and back, so
 * FromStringDeserialization expects text produced by ToStringSerialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DebugTools;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Serializers.Data.Collections;
using JsonFx.Json;

[DataClass("HSPLAYERMODELSTORE", 2, 7)]
public class PlayerModelStore : DataContainer
{
	[Data("ID", 2, -1)]
	public int ID;

	[Data("Name", 2, "Player")]
	public string Name;

	[Data("TeamId", 2, "BRIBERIX")]
	public string TeamId;

	[Data("GoalKeeper", 2, false)]
	public bool GoalKeeper;

	[Data("Star", 2, false)]
	public bool Star;

	[Data("Number", 2, 0)]
	public int Number;

	[Child("UserSkills", 5)]
	public SkillSetDataStore UserSkills = new SkillSetDataStore();

	[Child("CPUSkills", 5)]
	public SkillSetDataStore CPUSkills = new SkillSetDataStore();

	[Data("Skin", 2, "White")]
	public string Skin;

	[Data("Gender", 7, GenderType.Male)]
	public GenderType Gender;

	[Child("Parts", 2)]
	public AssetDataStoreList Parts = new AssetDataStoreList();

	public PlayerModelStore()
	{
	}

	public PlayerModelStore(PlayerModel playerModel)
	{
		ID = playerModel.ID;
		Name = playerModel.Name;
		Gender = playerModel.Gender;
		TeamId = playerModel.TeamId;
		GoalKeeper = playerModel.GoalKeeper;
		Star = playerModel.Star;
		Number = playerModel.Number;
		UserSkills = new SkillSetDataStore(playerModel.UserSkills);
		Gender = playerModel.Gender;
		Skin = playerModel.Skin;
		// Parts starts as the field's empty list, so parts are appended in the model's order.
		foreach (var model in playerModel.Parts)
		{
			Parts.Add(new AssetDataStore(model));
		}
	}

	public override string ToString()
	{
		string aux = "ID: " + ID;
		aux += "\nName: " + Name;
		aux += "\nGoalkeeper: " + GoalKeeper;
		aux += "\nStar: " + Star;
		aux += "\nNumber: " + Number;
		aux += "\nGender: " + Gender;
		aux += "\nSkin: " + Skin;
		foreach (AssetDataStore ads in Parts)
		{
			aux += "\n" + ads;
		}

		return aux;
	}


	public static string ToStringSerialization(List<PlayerModelStore> playerModelStore)
	{
		// Returns null without serializing when the list's runtime type is not marked
		// serializable; a null list throws here.
		if (!playerModelStore.GetType().IsSerializable)
			return null;

		Debugger.LogError("cabesa 1");
		string json = JsonWriter.Serialize(playerModelStore);
		Debugger.LogError("cabesa 2");
		// The JSON is encoded as UTF-8 and then Base64, so the result holds only Base64
		// characters.
		var serializeData = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
		return serializeData;
	}

	public static List<PlayerModelStore> FromStringDeserialization(string serializedString)
	{
		// Convert.FromBase64String throws FormatException on text that is not valid Base64, before
		// any JSON is read.
		byte[] serializeData = Convert.FromBase64String(serializedString);
		string json = Encoding.UTF8.GetString(serializeData);

		return JsonReader.Deserialize<List<PlayerModelStore>>(json);
	}
}
