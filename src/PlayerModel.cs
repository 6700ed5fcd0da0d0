/*
 * Holds one player's identity, skills and the list of visual asset parts that make up their look,
 * and builds that look either from saved data or at random. The constructors fill the identity
 * fields and then call GenerateRandom or AddSkinPartsRandom, which fill Parts through the private
 * Add…PartsRandom helpers. Each helper first clears the old parts of its category with RemovePart,
 * then adds the new asset, and registers the matching inventory item in this player's Inventory
 * when one is found. Editor calls such as AddEditorElement and ChangeSkinColor end in
 * CheckModelCompatibleParts, which rebuilds the skin-tinted body, hair and beard parts so they
 * match Skin. Lists of players can be written to and read from a Base64 string with
 * BinaryFormatter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using DebugTools;
using ElmeNex.Core;
using ElmeNex.Core.Utils;
using UnityEngine;

[Serializable()]
public class PlayerModel
{
	public string AdministrationID;
	public int ID;
	public string Name;
	public string TeamId;
	public bool GoalKeeper;
	public bool Star;
	public int Number;
	/// <summary>
	/// Working copy of UserSkills: it is set to UserSkills.Copy() whenever UserSkills is loaded
	/// from a store or from dynamic data.
	/// </summary>
	public SkillSet UserTemporarySkills;
	/// <summary>
	/// Marked NonSerialized, so BinaryFormatter leaves it out. BinaryFormatter runs no constructors
	/// or field initializers, so after FromStringDeserialization it is null until AddDynamicData or
	/// AddDynamicPartsData assigns it.
	/// </summary>
	[NonSerialized] public SkillSet UserSkills = new SkillSet();
	public SkillSet CPUSkills = new SkillSet();
	public GenderType Gender;
	public string Skin;
	public Tiers Tier;
	public List<AssetData> Parts = new List<AssetData>();
	/// <summary>
	/// Also NonSerialized, so it is null after binary deserialization. The Add…PartsRandom helpers
	/// add the inventory item of each part they place to this inventory.
	/// </summary>
	[NonSerialized] public Inventory Inventory = new Inventory();
	/// <summary>
	/// Changed only through SetAsPlaceholder and SetAsNoPlaceholder. It is serialized and is passed
	/// on by ToPlayerModelDynamicParts.
	/// </summary>
	private bool placeholder;
	/// <summary>
	/// Saved by CopyCPUSkillsToUserSkills and consumed by ResetSkills. It is null when no backup is
	/// pending.
	/// </summary>
	private SkillSet skillsBackup;

	#region CONSTRUCTORS

	/// <summary>
	/// Leaves every field at its initializer value. Nothing is generated and Parts stays empty.
	/// </summary>
	public PlayerModel()
	{

	}

	/// <summary>
	/// Gender keeps its default value here. Name, tier, CPU skills, skin and all parts come from
	/// GenerateRandom.
	/// </summary>
	public PlayerModel(HeadSoccerAssetDatabase headSoccerAssetDatabase, string teamId, bool hasAccesories = false)
	{
		TeamId = teamId;
		GenerateRandom(headSoccerAssetDatabase, hasAccesories);
	}

	/// <summary>
	/// Gender is set before GenerateRandom because that method uses it for the name and for every
	/// asset lookup.
	/// </summary>
	public PlayerModel(HeadSoccerAssetDatabase headSoccerAssetDatabase, string teamId, GenderType genderType, bool hasAccesories = false)
	{
		TeamId = teamId;
		Gender = genderType;
		GenerateRandom(headSoccerAssetDatabase, hasAccesories);
	}

	/// <summary>
	/// Passing the inventory makes GenerateRandom choose only elements that GetUnlockedParts
	/// reports as unlocked, whenever the shared Blackboard cache has no assets for a slot.
	/// </summary>
	public PlayerModel(HeadSoccerAssetDatabase headSoccerAssetDatabase, Inventory inventoryDatabase, string teamId, GenderType genderType, bool hasAccesories = false)
	{
		TeamId = teamId;
		Gender = genderType;
		GenerateRandom(headSoccerAssetDatabase, hasAccesories, 0.1f, inventoryDatabase);
	}

	/// <summary>
	/// Builds a player from explicit values. isCpu decides whether the given skills are copied into
	/// CPUSkills or into UserSkills, and the other skill set keeps its initializer.
	/// </summary>
	public PlayerModel(HeadSoccerAssetDatabase headSoccerAssetDatabase, string teamId, GenderType gender, int id, string name, bool goalKeeper, bool star, int number, SkillSet skills,
	                   string skin, List<AssetData> parts, bool isPlaceholder, bool isCpu = false, bool completeParts = false)
	{

		ID = id;
		Name = name;
		Gender = gender;
		TeamId = teamId;
		GoalKeeper = goalKeeper;
		if (isCpu)
		{
			CPUSkills = new SkillSet(skills);
		}
		else
		{
			UserSkills = new SkillSet(skills);
		}
		Star = star;
		Number = number;
		Skin = skin;
		// The list is assigned, not copied, so the calls below that change Parts also change the
		// caller's list.
		Parts = parts;
		if (isPlaceholder)
		{
			SetAsPlaceholder();
		}
		else
		{
			SetAsNoPlaceholder();
		}
		// Swaps the head, nose and body parts for versions tinted with Skin, keeping the existing
		// head and nose elements where present.
		AddSkinPartsRandom(headSoccerAssetDatabase);
		// Looks for eye and mouth parts by Element text, not by Category. It reads the Element
		// tag, plus the Color tag for eyes, from the matching inventory item and re-adds the full
		// set of expression variants for each.
		if (completeParts)
		{
			AssetData eyes = Parts.FirstOrDefault(p => p.AssetId.Element.Contains("Eye"));
			AssetData mouth = Parts.FirstOrDefault(p => p.AssetId.Element.Contains("Mouth"));
			if (eyes != null)
			{
				InventoryItem eyesInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(eyes.ResourcePath);
				AddEyesPartsRandom(headSoccerAssetDatabase, eyesInventoryItem.InventoryItemId.GetTagValue("Element"), eyesInventoryItem.InventoryItemId.GetTagValue("Color"));
			}
			if (mouth != null)
			{
				InventoryItem mouthInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(mouth.ResourcePath);
				AddMouthPartsRandom(headSoccerAssetDatabase, mouthInventoryItem.InventoryItemId.GetTagValue("Element"));
			}
		}
	}

	/// <summary>
	/// Rebuilds a player from a store. UserTemporarySkills becomes a copy of the loaded user
	/// skills.
	/// </summary>
	public PlayerModel(HeadSoccerAssetDatabase headSoccerAssetDatabase, PlayerModelStore playerModelStore, Inventory inventory = null)
	{
		ID = playerModelStore.ID;
		Name = playerModelStore.Name;
		TeamId = playerModelStore.TeamId;
		GoalKeeper = playerModelStore.GoalKeeper;
		Star = playerModelStore.Star;
		Number = playerModelStore.Number;
		UserSkills = new SkillSet(playerModelStore.UserSkills);
		UserTemporarySkills = UserSkills.Copy();
		Gender = playerModelStore.Gender;
		Skin = playerModelStore.Skin;

		foreach (AssetDataStore assetStore in playerModelStore.Parts.ToList)
		{
			Parts.Add(new AssetData(assetStore));
		}

		// A stored player with no parts gets a random look. GenerateRandom also replaces the Name,
		// Skin, Tier and CPUSkills just loaded from the store.
		if (Parts.Count == 0)
		{
			GenerateRandom(headSoccerAssetDatabase, false, 0.0f, inventory);
		}
	}
	#endregion

	#region PROPERTIES
	public bool IsPlaceholder
	{
		get { return placeholder; }
	}

	/// <summary>
	/// A negative ID marks an edited player, so code that assigns IDs must keep normal players at
	/// zero or above.
	/// </summary>
	public bool IsEditedPlayer
	{
		get { return ID < 0; }
	}
	#endregion

	#region METHODS
	public void SetAsPlaceholder()
	{
		placeholder = true;
	}

	public void SetAsNoPlaceholder()
	{
		placeholder = false;
	}

	public void SetTeamID(string teamId)
	{
		TeamId = teamId;
	}

	/// <summary>
	/// Saves the current user skills before overwriting them with a copy of the CPU skills. Calling
	/// this twice without ResetSkills in between makes the backup hold the CPU copy, so a later
	/// reset restores CPU values.
	/// </summary>
	public void CopyCPUSkillsToUserSkills()
	{
		skillsBackup = UserSkills.Copy();
		UserSkills = CPUSkills.Copy();
	}

	/// <summary>
	/// Restores the saved skills at most once, because the backup is cleared afterwards. It does
	/// nothing when no backup exists.
	/// </summary>
	public void ResetSkills()
	{
		if (skillsBackup != null)
		{
			UserSkills = skillsBackup.Copy();
			skillsBackup = null;
		}
	}

	/// <summary>
	/// Returns a new list, so callers can change it without touching Parts. It holds the player's
	/// own parts followed by the team kit parts.
	/// </summary>
	public List<AssetData> GetPartsToRender(int kit, HeadSoccerDatabase headSoccerDatabase)
	{
		List<AssetData> assetDatas = new List<AssetData>();

		TeamModel teamModel = headSoccerDatabase.GetTeamByID(TeamId);

		assetDatas.AddRange(Parts);

		if (teamModel != null)
		{
			// Goalkeepers use the team's KitG, except on the team whose ID is "BRIBERIX", whose
			// goalkeepers use Kit1 like everyone else.
			if (GoalKeeper && TeamId != "BRIBERIX")
			{
				assetDatas.AddRange(teamModel.KitG);
			}
			else
			{
				assetDatas.AddRange(teamModel.Kit1);
			}
		}
		else
		{
			// With no team found, only the body and face parts are returned, with no kit.
			Debugger.LogError("Team is null for player: " + Name);
		}

		return assetDatas;
	}

	/// <summary>
	/// Null input is ignored. Eyes and mouths stand for several expression assets, so their whole
	/// category is replaced. Any other category replaces only the first part of that category.
	/// </summary>
	public void AddPartToRender(AssetData assetData)
	{
		if (assetData != null)
		{
			if (assetData.AssetId.Category == "Eye")
			{
				List<AssetData> eyeParts = Parts.Where(part => (part.assetID.Category == "Eye")).ToList();
				foreach (AssetData eyePart in eyeParts)
				{
					Parts.Remove(eyePart);
				}
				// Fetches every eye asset with the same type, category and element whose variation
				// list holds only the last variation of the given asset. This brings in every
				// expression of that eye at once.
				List<AssetData> eyeAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleAssets(
					new AssetID(assetData.AssetId.Type, assetData.AssetId.Category, assetData.AssetId.Element, new List<string>
					{
						assetData.assetID.Variations[assetData.assetID.Variations.Count - 1]
					}));
				Parts.AddRange(eyeAssets);
			}
			else if (assetData.AssetId.Category == "Mouth")
			{
				// Removes every mouth part, then adds all compatible mouth assets with the same
				// element, which brings in each mouth expression.
				List<AssetData> mouthParts = Parts.Where(part => (part.assetID.Category == "Mouth")).ToList();
				foreach (AssetData mouthPart in mouthParts)
				{
					Parts.Remove(mouthPart);
				}
				List<AssetData> mouthAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleAssets(
					new AssetID(assetData.AssetId.Type, assetData.AssetId.Category, assetData.AssetId.Element, new List<string>()));
				Parts.AddRange(mouthAssets);
			}
			else
			{
				// Only the first part of the same category is removed before the new asset is
				// added.
				AssetData part = Parts.FirstOrDefault(part1 => part1.assetID.Category.Equals(assetData.assetID.Category));
				if (part != null)
				{
					Parts.Remove(part);
				}
				Parts.Add(assetData);
			}
		}
	}

	/// <summary>
	/// Removes only the first part whose category matches. Null input does nothing.
	/// </summary>
	public void RemovePartToRender(AssetData assetData)
	{
		if (assetData != null)
		{
			AssetData part = Parts.FirstOrDefault(part1 => part1.assetID.Category.Equals(assetData.assetID.Category));
			if (part != null)
			{
				Parts.Remove(part);
			}
		}
	}
    
	/// <summary>
	/// Generates new random CPU skills for the stored Tier and logs the resulting average.
	/// </summary>
	public void SetSkillsForCurrentTier()
	{
		CPUSkills.GenerateRandomSkillSetForTier(Tier);
		Debug.Log("Assigning tier " + Tier + " to " + Name + " with average: " + CPUSkills.ExtrapolatedAverage);
	}

	/// <summary>
	/// Same as SetSkillsForCurrentTier but stores the new tier first, and writes no log.
	/// </summary>
	public void SetSkillsForTier(Tiers tier)
	{
		Tier = tier;
		CPUSkills.GenerateRandomSkillSetForTier(tier);
	}

	/// <summary>
	/// Re-resolves the head, nose and body parts with the current Skin, keeping the existing head
	/// and nose elements.
	/// </summary>
	public void UpdateSkinColor(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		AddSkinPartsRandom(headSoccerAssetDatabase);
	}

	/// <summary>
	/// Builds a random look slot by slot. When the shared Blackboard cache for a slot is non-empty,
	/// the asset comes from that cache. Otherwise an element name is picked from the database's
	/// generic assets for the gender, or only from unlocked ones when an inventory is given, and
	/// the matching Add…PartsRandom helper resolves it.
	/// </summary>
	public void GenerateRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, bool hasAccesories = false, 
		float goalkeeperThreshold = 0.1f, Inventory inventoryDatabase = null)
	{
		// The enum name, for example the text of GenderType.Female, is used as the Type field of
		// every AssetID built below.
		string gender = Enum.GetName(Gender.GetType(), Gender);

		// A new random tier replaces any earlier one, and CPU skills are regenerated to match it.
		Tier = GenerateRandomTier();
		CPUSkills.GenerateRandomSkillSetForTier(Tier);
		
		Name = NameGeneratorTools.GenerateName(Gender == GenderType.Female, 0.5f, 0.5f, "English");

		if (UnityEngine.Random.Range(0, 2) < goalkeeperThreshold)
		{
			GoalKeeper = true;
		}
        GoalKeeper = false;
		//Skin
		string[] def = headSoccerAssetDatabase.GetCompatibleGenericAssets(
			new AssetID(gender, "Head", string.Empty, new List<string>())).Select(a => a.assetID.Variations[0]).ToArray();
		// Skin is the first variation of a randomly chosen generic head asset for this gender.
		// Every later head, nose and body lookup is filtered by it.
		Skin = def[UnityEngine.Random.Range(0, def.Length)];

		// GoalKeeper must already be set here, because AddSkinPartsRandom uses it to choose glove
		// or normal hands.
		AddSkinPartsRandom(headSoccerAssetDatabase);
		// The shared colour stays empty unless the hair roll below picks one. The same value is
		// passed to the hair, beard and eye helpers, which then skip colour filtering when it is
		// empty.
		string color = string.Empty;

		//Randomization
		AssetData asset;

		// The loop keeps sampling the cache until it finds an entry whose first variation equals
		// Skin.
		if (Singleton<Blackboard>.Instance.headAssets != null && Singleton<Blackboard>.Instance.headAssets.Count > 0)
		{
			do
			{
				asset = Singleton<Blackboard>.Instance.headAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.headAssets.Count)];
			}
			while (asset.AssetId.Variations[0] != Skin);
		}
		else
		{
			List<string> defHeads = new List<string>();
			// Without an inventory, every generic head element for the gender is a candidate. With
			// one, GetUnlockedParts fills the candidate list with unlocked elements only.
			if (inventoryDatabase == null)
			{
				defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Head", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
			}
			else
			{
				GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Head", string.Empty, new List<string>())), defHeads);
			}

			// Unity's integer Random.Range excludes its upper bound, so the index covers 0 to
			// Count−1. An empty candidate list therefore cannot be indexed.
			AddHeadPartRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
		}

		// Range(0, 10) < 9 holds for 0–8, a 9-in-10 chance of picking a hair colour from the first
		// variation of any Hair asset in the database.
		if (UnityEngine.Random.Range(0, 10) < 9)
		{
			//hair
			string[] defColors = headSoccerAssetDatabase.AssetsData.Where(asset1 => asset1.assetID.Category.Equals("Hair")).Select(asset1 => asset1.assetID.Variations[0]).ToArray();
			color = defColors[UnityEngine.Random.Range(0, defColors.Length)];
		}

		//hair 
		if (Gender == GenderType.Female || UnityEngine.Random.Range(0, 2) == 1)
		{
			// Female players always get hair. Male players get hair when Range(0, 2) returns 1, a
			// one-in-two chance.
			if (Singleton<Blackboard>.Instance.hairAssets != null && Singleton<Blackboard>.Instance.hairAssets.Count > 0)
			{
				asset = Singleton<Blackboard>.Instance.hairAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.hairAssets.Count)];
				AddHairPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, color, asset);
			}
			else
			{
				List<string> defHeads = new List<string>();
				if (inventoryDatabase == null)
				{
					defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
						new AssetID(gender, "Hair", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
				}
				else
				{
					GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
						new AssetID(gender, "Hair", string.Empty, new List<string>())), defHeads);
				}
				AddHairPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)], color);
			}
		}

		//beard
		if (Gender == GenderType.Male && UnityEngine.Random.Range(0, 2) == 1)
		{
			// Only male players can get a beard, on the same one-in-two roll. The beard uses the
			// shared colour.
			if (Singleton<Blackboard>.Instance.beardAssets != null && Singleton<Blackboard>.Instance.beardAssets.Count > 0)
			{
				asset = Singleton<Blackboard>.Instance.beardAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.beardAssets.Count)];
				AddBeardPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, color, asset);
			}
			else
			{
				List<string> defHeads = new List<string>();
				if (inventoryDatabase == null)
				{
					defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
						new AssetID(gender, "Beard", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
				}
				else
				{
					GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
						new AssetID(gender, "Beard", string.Empty, new List<string>())), defHeads);
				}
				AddBeardPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)], color);
			}
		}

		// When enabled, glasses, hat and mask are each rolled on their own. Range(0, 5) == 1 gives
		// each a 1-in-5 chance.
		if (hasAccesories)
		{
			//glasses
			if (UnityEngine.Random.Range(0, 5) == 1)
			{
				// Cached glasses assets are used as-is. Otherwise an element is picked and
				// AddGlassesPartsRandom resolves a random asset for it.
				if (Singleton<Blackboard>.Instance.glassesAssets != null && Singleton<Blackboard>.Instance.glassesAssets.Count > 0)
				{
					asset = Singleton<Blackboard>.Instance.glassesAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.glassesAssets.Count)];
					AddGlassesPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, asset);
				}
				else
				{
					List<string> defHeads = new List<string>();
					if (inventoryDatabase == null)
					{
						defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Glasses", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
					}
					else
					{
						GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Glasses", string.Empty, new List<string>())), defHeads);
					}
					AddGlassesPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
				}
			}

			//hats
			if (UnityEngine.Random.Range(0, 5) == 1)
			{
				// Hats follow the same pattern as glasses, through AddHatsPartsRandom.
				if (Singleton<Blackboard>.Instance.hatAssets != null && Singleton<Blackboard>.Instance.hatAssets.Count > 0)
				{
					asset = Singleton<Blackboard>.Instance.hatAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.hatAssets.Count)];
					AddHatsPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, asset);
				}
				else
				{
					List<string> defHeads = new List<string>();
					if (inventoryDatabase == null)
					{
						defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Hat", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
					}
					else
					{
						GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Hat", string.Empty, new List<string>())), defHeads);
					}
					AddHatsPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
				}
			}

			//masks
			if (UnityEngine.Random.Range(0, 5) == 1)
			{
				// Masks follow the same pattern, through AddMasksPartsRandom.
				if (Singleton<Blackboard>.Instance.maskAssets != null && Singleton<Blackboard>.Instance.maskAssets.Count > 0)
				{
					asset = Singleton<Blackboard>.Instance.maskAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.maskAssets.Count)];
					AddMasksPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, asset);
				}
				else
				{
					List<string> defHeads = new List<string>();
					if (inventoryDatabase == null)
					{
						defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Mask", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
					}
					else
					{
						GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
							new AssetID(gender, "Mask", string.Empty, new List<string>())), defHeads);
					}
					AddMasksPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
				}
			}
		}

		//feet
		if (Singleton<Blackboard>.Instance.footAssets != null && Singleton<Blackboard>.Instance.footAssets.Count > 0)
		{
			asset = Singleton<Blackboard>.Instance.footAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.footAssets.Count)];
			AddFootsPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, asset);
		}
		else
		{
			// Every player gets feet. Candidates come only from assets with the "Normal"
			// variation.
			List<string> defPaths = new List<string>();
			if (inventoryDatabase == null)
			{
				List<AssetData> compatibleGenericAssets = headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Foot", string.Empty, new List<string> { "Normal" }));
				defPaths = compatibleGenericAssets.Select(a => a.assetID.Element).ToList();
			}
			else
			{
				GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Foot", string.Empty, new List<string> { "Normal" })), defPaths);
			}
			// Foot elements containing three consecutive uppercase letters are left out, so "BRZ…"
			// would be skipped while "Boot" would be kept. At least one element without such a run
			// must remain.
			var teamsAcronym = new Regex(@"[A-Z][A-Z][A-Z]");
			List<string> potFootElements = defPaths.Where(foot => !teamsAcronym.IsMatch(foot)).ToList();
			AddFootsPartsRandom(headSoccerAssetDatabase, potFootElements.ToArray()[UnityEngine.Random.Range(0, potFootElements.ToArray().Length)]);
		}

		//eyes
		if (Singleton<Blackboard>.Instance.eyeAssets != null && Singleton<Blackboard>.Instance.eyeAssets.Count > 0)
		{
			// Every player gets eyes. The shared hair colour is passed on so eye assets can be
			// filtered by it.
			asset = Singleton<Blackboard>.Instance.eyeAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.eyeAssets.Count)];
			AddEyesPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, color, asset);
		}
		else
		{
			List<string> defHeads = new List<string>();
			if (inventoryDatabase == null)
			{
				defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Eye", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
			}
			else
			{
				GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Eye", string.Empty, new List<string>())), defHeads);
			}
			AddEyesPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)], color);
		}

		//noses
		if (Singleton<Blackboard>.Instance.nosessets != null && Singleton<Blackboard>.Instance.nosessets.Count > 0)
		{
			// Like heads, cached noses are sampled until one matches Skin.
			do
			{
				asset = Singleton<Blackboard>.Instance.nosessets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.nosessets.Count)];
			}
			while (asset.AssetId.Variations[0] != Skin);
			AddNosePartsRandom(headSoccerAssetDatabase, asset.assetID.Element, asset);
		}
		else
		{
			List<string> defHeads = new List<string>();
			if (inventoryDatabase == null)
			{
				defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Nose", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
			}
			else
			{
				GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Nose", string.Empty, new List<string>())), defHeads);
			}
			AddNosePartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
		}

		//mouth
		if (Singleton<Blackboard>.Instance.mouthAssets != null && Singleton<Blackboard>.Instance.mouthAssets.Count > 0)
		{
			// Every player gets a mouth. AddMouthPartsRandom also adds the extra mouth
			// expressions.
			asset = Singleton<Blackboard>.Instance.mouthAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.mouthAssets.Count)];
			AddMouthPartsRandom(headSoccerAssetDatabase, asset.AssetId.Element, asset);
		}
		else
		{
			List<string> defHeads = new List<string>();
			if (inventoryDatabase == null)
			{
				defHeads = headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Mouth", string.Empty, new List<string>())).Select(a => a.assetID.Element).ToList();
			}
			else
			{
				GetUnlockedParts(inventoryDatabase, gender, headSoccerAssetDatabase.GetCompatibleGenericAssets(
					new AssetID(gender, "Mouth", string.Empty, new List<string>())), defHeads);
			}
			AddMouthPartsRandom(headSoccerAssetDatabase, defHeads[UnityEngine.Random.Range(0, defHeads.ToArray().Length)]);
		}
	}

	/// <summary>
	/// Appends to elements the Element of each asset that at least one unlocked inventory item is
	/// compatible with, skipping duplicates. The unlocked items are fetched using the category and
	/// element of assets[0], so assets must not be empty. Callers then index the result, so at
	/// least one element must come out.
	/// </summary>
	private void GetUnlockedParts(Inventory inventoryDatabase, string genderString, List<AssetData> assets, List<string> elements)
	{
		if (inventoryDatabase != null)
		{
			List<InventoryItemDynamic> favArms = inventoryDatabase.GetUnlockedItems(genderString, 
				assets[0].AssetId.Category, assets[0].AssetId.Element);
			foreach (AssetData assetData in assets)
			{
				foreach (InventoryItemDynamic invItem in favArms)
				{
					// Builds an inventory ID for the asset, taking the Category tag from the
					// unlocked item itself and the Subcategory and Element tags from the asset,
					// and asks whether the item matches it.
					if (invItem.IsCompatible(
						new InventoryItemID(new List<Tag>
							                    {
								                    new Tag("Zone", "Inventory"),
								                    new Tag("Type", genderString),
								                    new Tag("Category", invItem.GetInventoryItemID().GetTagValue("Category")),
								                    new Tag("Subcategory", assetData.AssetId.Category),
								                    new Tag("Element", assetData.AssetId.Element)
							                    })) &&
						!elements.Contains(assetData.AssetId.Element))
					{
						elements.Add(assetData.AssetId.Element);
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks uniformly among all declared Tiers values. Range's exclusive upper bound keeps the
	/// index between 0 and Length−1.
	/// </summary>
	private Tiers GenerateRandomTier()
	{
		Array values = Enum.GetValues(typeof(Tiers));
		return (Tiers)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}

	/// <summary>
	/// Resolves the head, nose and all skin-coloured body parts for the current Skin and Gender,
	/// then replaces them in Parts. This does not register them in the Inventory.
	/// </summary>
	private void AddSkinPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);
		AssetData head = Parts.FirstOrDefault(part => (part.assetID.Category == "Head"));
		AssetData nose = Parts.FirstOrDefault(part => (part.assetID.Category == "Nose"));
		AssetData headAsset;

		// An existing head keeps its element and is looked up again with Skin as its only
		// variation. Otherwise a cached head matching Skin is sampled, or a random database head
		// is used.
		if (head != null)
		{
			headAsset = headSoccerAssetDatabase.GetAsset(new AssetID(head.assetID.Type, head.assetID.Category, head.assetID.Element, new List<string> { Skin }));
		}
		else if (Singleton<Blackboard>.Instance.headAssets != null && Singleton<Blackboard>.Instance.headAssets.Count > 0)
		{
			do
			{
				headAsset = Singleton<Blackboard>.Instance.headAssets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.headAssets.Count)];
			}
			while (headAsset.AssetId.Variations[0] != Skin);
		}
		else
		{
			headAsset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Head", string.Empty, new List<string>()));
		}

		AssetData noseAsset;
		if (nose != null)
		{
			noseAsset = headSoccerAssetDatabase.GetAsset(new AssetID(nose.assetID.Type, nose.assetID.Category, nose.assetID.Element, new List<string> { Skin }));
		}
		else if (Singleton<Blackboard>.Instance.nosessets != null && Singleton<Blackboard>.Instance.nosessets.Count > 0)
		{
			do
			{
				noseAsset = Singleton<Blackboard>.Instance.nosessets[UnityEngine.Random.Range(0, Singleton<Blackboard>.Instance.nosessets.Count)];
			}
			while (noseAsset.AssetId.Variations[0] != Skin);
		}
		else
		{
			noseAsset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Nose", string.Empty, new List<string>()));
		}

		// Clears all nine skin-dependent categories before re-adding them, so calling this
		// repeatedly never duplicates body parts.
		RemovePart(new List<string>(new[] { "Head", "Nose", "Neck", "ArmRight", "ArmLeft", "HandLeft", "HandRight", "LegLeft", "LegRight" }));
		Parts.Add(headAsset);
		Parts.Add(noseAsset);
		Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "Neck", "Normal", new List<string> { Skin })));
		Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "ArmRight", "Normal", new List<string> { Skin })));
		Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "ArmLeft", "Normal", new List<string> { Skin })));
		// Goalkeepers get "Glove" hands and other players get "Normal" hands, both tinted with
		// Skin.
		if (GoalKeeper)
		{
			Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "HandLeft", "Glove", new List<string> { Skin })));
			Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "HandRight", "Glove", new List<string> { Skin })));
		}
		else
		{
			Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "HandLeft", "Normal", new List<string> { Skin })));
			Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "HandRight", "Normal", new List<string> { Skin })));
		}
		Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "LegLeft", "Normal", new List<string> { Skin })));
		Parts.Add(headSoccerAssetDatabase.GetAsset(new AssetID(gender, "LegRight", "Normal", new List<string> { Skin })));
	}
	/// <summary>
	/// Replaces the head. Without a given asset, a random head of that element with the Skin
	/// variation is used. It returns the element name it was given.
	/// </summary>
	private string AddHeadPartRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string head, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Head" });
		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Head", head, new List<string> { Skin }));
		}

		Parts.Add(asset);
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		return head;
	}

	/// <summary>
	/// Replaces the hair. With no colour, any variation of the element may be picked, otherwise
	/// only assets with that colour variation. A given asset skips the lookup entirely.
	/// </summary>
	private void AddHairPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string hair, string color, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);
		RemovePart(new List<string> { "Hair" });

		if (string.IsNullOrEmpty(color))
		{
			if (asset == null)
			{
				asset = headSoccerAssetDatabase.GetRandomAsset(
					new AssetID(gender, "Hair", hair, new List<string>()));
			}
			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}
			Parts.Add(asset);
		}
		else
		{
			if (asset == null)
			{
				asset = headSoccerAssetDatabase.GetRandomAsset(
					new AssetID(gender, "Hair", hair, new List<string> { color }));
			}
			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}
			Parts.Add(asset);
		}

	}

	/// <summary>
	/// Replaces the eyes with three parts, Normal, Happy and Angry. Each later part is found by
	/// rewriting the previous part's resource path, so the Happy path must exist for the Angry
	/// lookup to work.
	/// </summary>
	private void AddEyesPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string eyes, string color, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Eye" });
		if (string.IsNullOrEmpty(color))
		{
			if (asset == null)
			{
				asset = headSoccerAssetDatabase.GetRandomAsset(
					new AssetID(gender, "Eye", eyes, new List<string> { "Normal" }));
			}
			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}
			Parts.Add(asset);
			// For example, a path containing "[V]Normal" becomes "[V]Happy" here, and that result
			// becomes "[V]Angry" two lines below.
			asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Normal", "[V]Happy"));
			Parts.Add(asset);
			asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Happy", "[V]Angry"));
			Parts.Add(asset);
		}
		else
		{
			if (asset == null)
			{
				asset = headSoccerAssetDatabase.GetRandomAsset(
					new AssetID(gender, "Eye", eyes, new List<string> { "Normal", color }));
			}
			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}
			Parts.Add(asset);
			asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Normal", "[V]Happy"));
			Parts.Add(asset);
			asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Happy", "[V]Angry"));
			Parts.Add(asset);
		}
	}

	/// <summary>
	/// Replaces the mouth with four parts, Normal, Angry, Happy and Open. They are chained by
	/// resource path in that order, each rewrite working on the previous result.
	/// </summary>
	private void AddMouthPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string mouth, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Mouth" });

		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Mouth", mouth, new List<string> { "Normal" }));
		}
		Parts.Add(asset);
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Normal", "[V]Angry"));
		Parts.Add(asset);
		asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Angry", "[V]Happy"));
		Parts.Add(asset);
		asset = headSoccerAssetDatabase.GetAssetWithResourcePath(asset.ResourcePath.Replace("[V]Happy", "[V]Open"));
		Parts.Add(asset);

	}

	/// <summary>
	/// Replaces the nose. A random nose of the element with the Skin variation is used unless an
	/// asset is given.
	/// </summary>
	private void AddNosePartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string nose, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Nose" });
		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Nose", nose, new List<string> { Skin }));
		}
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		Parts.Add(asset);
	}

	/// <summary>
	/// Replaces the glasses part. Any variation of the element may be picked.
	/// </summary>
	private void AddGlassesPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string glasses, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Glasses" });
		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Glasses", glasses, new List<string>()));
		}
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		Parts.Add(asset);
	}

	/// <summary>
	/// Replaces the hat part. The element arrives in the parameter named glasses.
	/// </summary>
	private void AddHatsPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string glasses, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Hat" });
		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Hat", glasses, new List<string>()));
		}
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		Parts.Add(asset);
	}

	/// <summary>
	/// Replaces the mask part. The element arrives in the parameter named glasses.
	/// </summary>
	private void AddMasksPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string glasses, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Mask" });
		if (asset == null)
		{
			asset = headSoccerAssetDatabase.GetRandomAsset(
				new AssetID(gender, "Mask", glasses, new List<string>()));
		}
		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		Parts.Add(asset);
	}

	/// <summary>
	/// Replaces the feet. Generated feet always use the "Normal" variation.
	/// </summary>
	private void AddFootsPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string foot, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		RemovePart(new List<string> { "Foot" });
		if (asset == null)
		{
			AssetID assetId = new AssetID(gender, "Foot", foot, new List<string> { "Normal" });
			asset = headSoccerAssetDatabase.GetRandomAsset(assetId);
		}

		InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
		if (inventoryItem != null)
		{
			Inventory.AddItem(inventoryItem);
		}
		Parts.Add(asset);
	}

	/// <summary>
	/// Replaces the beard. With a colour, only assets having that colour variation qualify.
	/// </summary>
	private void AddBeardPartsRandom(HeadSoccerAssetDatabase headSoccerAssetDatabase, string beard, string color, AssetData asset = null)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);
		RemovePart(new List<string> { "Beard" });

		if (string.IsNullOrEmpty(color))
		{
			if (asset == null)
			{
				asset = headSoccerAssetDatabase.GetRandomAsset(
					new AssetID(gender, "Beard", beard, new List<string>()));
			}

			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}

			Parts.Add(asset);
		}
		else
		{
			if (asset == null)
			{
				AssetID assetId = new AssetID(gender, "Beard", beard, new List<string> { color });
				asset = headSoccerAssetDatabase.GetRandomAsset(assetId);
			}

			InventoryItem inventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(asset.ResourcePath);
			if (inventoryItem != null)
			{
				Inventory.AddItem(inventoryItem);
			}

			Parts.Add(asset);
		}
	}

	/// <summary>
	/// Puts an editor-chosen asset in place of the current part of its category. Unless told not
	/// to, it then re-aligns the skin, hair and beard parts.
	/// </summary>
	public void AddEditorElement(HeadSoccerAssetDatabase headSoccerAssetDatabase, AssetData asset, bool checkCompatibleParts = true)
	{
		RemovePart(new List<string> { asset.assetID.Category });
		switch (asset.assetID.Category)
		{
			case "Eye":
				{
					// Adds every eye asset of the same element that shares the selected asset's
					// second variation, so each expression comes in together. Both the selected
					// asset and every candidate must have at least two variations.
					List<AssetData> assetDatas = headSoccerAssetDatabase.AssetsData.Where(a => (a.assetID.Type == asset.assetID.Type &&
						a.assetID.Category == asset.assetID.Category && a.assetID.Element == asset.assetID.Element &&
						a.assetID.Variations[1] == asset.assetID.Variations[1])).ToList();
					if (assetDatas != null && assetDatas.Count > 0)
					{
						Parts.AddRange(assetDatas);
					}
					break;
				}
			case "Mouth":
				{
					List<AssetData> assetDatas = headSoccerAssetDatabase.AssetsData.Where(a => (a.assetID.Type == asset.assetID.Type &&
						a.assetID.Category == asset.assetID.Category && a.assetID.Element == asset.assetID.Element)).ToList();
					if (assetDatas != null && assetDatas.Count > 0)
					{
						Parts.AddRange(assetDatas);
					}
					break;
				}
			case "Nose":
				{
					// Uses the first nose of that element whose variation list is empty or whose
					// first variation is Skin. If none is found, the nose category stays empty.
					AssetData assetData = headSoccerAssetDatabase.AssetsData.FirstOrDefault(a => (a.assetID.Type == asset.assetID.Type &&
						a.assetID.Category == asset.assetID.Category && a.assetID.Element == asset.assetID.Element && a.assetID.Variations != null &&
						(a.assetID.Variations.Count <= 0 || a.assetID.Variations[0] == Skin)));
					if (assetData != null)
					{
						Parts.Add(assetData);
					}
					break;
				}
			default:
				Parts.Add(asset);
				break;
		}
		
		if (checkCompatibleParts)
		{
			CheckModelCompatibleParts(headSoccerAssetDatabase);
		}
	}

	/// <summary>
	/// Null entries are dropped before each category filter so the category check never reads a
	/// null part. Every part of each listed category is removed.
	/// </summary>
	public void RemovePart(List<string> categories)
	{
		foreach (string category in categories)
		{
			Parts.RemoveAll(p => p == null);
			Parts.RemoveAll(p => (p.assetID.Category == category));
		}
	}

	/// <summary>
	/// Stores the new skin and rebuilds the skin-dependent parts plus the hair and beard to match
	/// it.
	/// </summary>
	public void ChangeSkinColor(HeadSoccerAssetDatabase headSoccerAssetDatabase, string skinColor)
	{
		Skin = skinColor;
		CheckModelCompatibleParts(headSoccerAssetDatabase);
	}

	/// <summary>
	/// Order matters: the skin pass guarantees a Head part exists before the hair check reads its
	/// element.
	/// </summary>
	private void CheckModelCompatibleParts(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		CheckSkinCompatibility(headSoccerAssetDatabase);
		CheckHairCompatibility(headSoccerAssetDatabase);
		CheckBeardCompatibility(headSoccerAssetDatabase);
	}

	/// <summary>
	/// The first call re-tints the body and keeps the head element. The second call swaps in a
	/// random head of the same element with the Skin variation and registers it in the inventory.
	/// </summary>
	private void CheckSkinCompatibility(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		AddSkinPartsRandom(headSoccerAssetDatabase);
		AddHeadPartRandom(headSoccerAssetDatabase, Parts.First(a => a.assetID.Category == "Head").assetID.Element);
	}

	private void CheckHairCompatibility(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);
		if (Parts.Exists(a => a.assetID.Category == "Hair"))
		{
			AssetID hair = Parts.First(a => a.assetID.Category == "Hair").assetID;
			// Only hair with element "Rap" is re-resolved, keeping its first variation and adding
			// the head's element as a second variation. Other hair is left unchanged.
			if (hair.Element == "Rap")
			{
				RemovePart(new List<string> { "Hair" });
				Parts.Add(
					headSoccerAssetDatabase.GetAsset(
						new AssetID(gender, "Hair", hair.Element, new List<string> { hair.Variations[0], Parts.First(a => a.assetID.Category == "Head").assetID.Element })));
			}
		}
	}

	/// <summary>
	/// Rebuilds any beard with the current gender and only its first variation, dropping any later
	/// variations.
	/// </summary>
	private void CheckBeardCompatibility(HeadSoccerAssetDatabase headSoccerAssetDatabase)
	{
		string gender = Enum.GetName(Gender.GetType(), Gender);

		if (Parts.Exists(a => a.assetID.Category == "Beard"))
		{
			AssetID beard = Parts.First(a => a.assetID.Category == "Beard").assetID;
			RemovePart(new List<string> { "Beard" });
			Parts.Add(
				headSoccerAssetDatabase.GetAsset(
					new AssetID(gender, "Beard", beard.Element, new List<string> { beard.Variations[0] })));
		}
	}

	#endregion

	#region STRINGS
	/// <summary>
	/// ID 7 named "Ann" gives "Player_7_(Ann).json". A negative edited-player ID keeps its minus
	/// sign.
	/// </summary>
	public string GetJsonName()
	{
		return "Player_" + ID + "_(" + Name + ").json";
	}

	/// <summary>
	/// Writes each part on its own line using AssetData's own string form.
	/// </summary>
	public override string ToString()
	{
		string output = "ID: " + ID;
		output += "\nName: " + Name;
		output += "\nGoalkeeper: " + GoalKeeper;
		output += "\nStar: " + Star;
		output += "\nNumber: " + Number;
		output += "\nSkin: " + Skin;
		foreach (AssetData part in Parts)
		{
			output += "\n" + part;
		}
		return output;
	}

	/// <summary>
	/// Equality ignores Parts and both skill sets. Name, TeamId and Skin are dereferenced on this
	/// instance, so they must be non-null.
	/// </summary>
	public override bool Equals(object obj)
	{
		bool value = false;
		var item = obj as PlayerModel;
		if (item == null)
		{
			return false;
		}

		value = ID.Equals(item.ID) && Name.Equals(item.Name) &&
		        TeamId.Equals(item.TeamId) && GoalKeeper.Equals(item.GoalKeeper) &&
		        Star.Equals(item.Star) && Number.Equals(item.Number) &&
		        Gender == item.Gender && Skin.Equals(item.Skin) && Tier == item.Tier;
		return value;
	}
	
	/// <summary>
	/// Regenerates CPU skills for the stored tier and logs the result.
	/// </summary>
	public void CheckPlayerIntegrity()
	{
		SetSkillsForCurrentTier();
	}

	/// <summary>
	/// UserSkills takes the dynamic object's instance without copying, so later changes to it are
	/// shared. The temporary skills and the inventory are built fresh.
	/// </summary>
	public void AddDynamicData(PlayerModelDynamic playerModelDynamic)
	{
		UserSkills = playerModelDynamic.UserSkills;
		UserTemporarySkills = UserSkills.Copy();
		Inventory = new Inventory(playerModelDynamic.InventoryItems);
	}

	/// <summary>
	/// Like AddDynamicData, and also sets the team. Parts becomes a new list holding the same
	/// AssetData instances.
	/// </summary>
	public void AddDynamicPartsData(PlayerModelDynamicParts playerModelDynamicParts)
	{
		TeamId = playerModelDynamicParts.TeamID;
		UserSkills = playerModelDynamicParts.UserSkills;
		UserTemporarySkills = UserSkills.Copy();
		Inventory = new Inventory(playerModelDynamicParts.InventoryItems);
		Parts = new List<AssetData>(playerModelDynamicParts.Parts);
	}

	/// <summary>
	/// Number, Tier and CPUSkills are not passed into the dynamic-parts form.
	/// </summary>
	public PlayerModelDynamicParts ToPlayerModelDynamicParts()
	{
		return new PlayerModelDynamicParts(Name, ID, Gender, Skin, TeamId, UserSkills, Parts, IsPlaceholder, GoalKeeper, Star);
	}

	/// <summary>
	/// Returns null if the list's runtime type is not serializable. Otherwise it writes all
	/// non-NonSerialized fields, including the private placeholder flag and skills backup, and
	/// encodes the bytes as Base64.
	/// </summary>
	public static string ToStringSerialization(List<PlayerModel> playerModel)
	{
		if (!playerModel.GetType().IsSerializable)
		{
			return null;
		}
		using (MemoryStream memoryStream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(memoryStream, playerModel);
			string serializedString = System.Convert.ToBase64String(memoryStream.ToArray());
			return serializedString;
		}
	}

	/// <summary>
	/// Reverses ToStringSerialization. Invalid Base64 makes FromBase64String throw FormatException,
	/// and a payload that is not a List of PlayerModel comes back as null through the as-cast.
	/// </summary>
	public static List<PlayerModel> FromStringDeserialization(string serializedString)
	{
		byte[] bytes = System.Convert.FromBase64String(serializedString);

		using (MemoryStream memoryStream = new MemoryStream(bytes))
		{
			return new BinaryFormatter().Deserialize(memoryStream) as List<PlayerModel>;
		}
	}
	#endregion
}
