/*
 * A ScriptableObject holding every AssetData, with lookups by exact ID, by compatibility, by
 * resource path, and fixed queries for kits, emblems, stadiums and GUI particles. The random
 * pickers draw from the compatible subsets that GetCompatibleAssets and GetCompatibleGenericAssets
 * build. Misses are reported unevenly: GetAsset logs a warning, the kit, emblem and stadium
 * queries log an error, and the resource path lookup stays silent, but all of them return null.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using DebugTools;

// Contains the AssetData list
[Serializable]
public class HeadSoccerAssetDatabase : ScriptableObject
{
	// AssetData list in the database
	public List<AssetData> AssetsData = new ();

	// Generic methods

	public AssetData GetAsset(AssetID id)
	{
		// Returns the first asset whose ID passes IsSame. When nothing matches, it logs a warning
		// and returns null.
		var assetData = AssetsData.FirstOrDefault( a => a.assetID.IsSame(id) );
		if(assetData == null) Debugger.LogWarning($"Asset not found in database: {id}");

		return assetData;
	}

	public AssetData GetAssetWithResourcePath(string resourcePath)
	{
		// Uses exact, case-sensitive string equality and returns the first match, or null with no
		// log.
		var assetData = AssetsData.FirstOrDefault( asset => asset.ResourcePath == resourcePath);

		return assetData;
	}

	public AssetData GetRandomAsset(AssetID id)
	{
		var possibleAssets = GetCompatibleAssets(id);

		// Seeds a new Random from a fresh Guid's hash on each call. Next(0, Count) gives an index
		// from 0 to Count - 1, so a Count of 3 yields 0, 1 or 2. With no compatible assets, Count
		// is 0, Next returns 0, and indexing the empty list throws.
		return possibleAssets[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, possibleAssets.Count)];
	}

	public AssetData GetRandomGenericAsset(AssetID id)
	{
		var possibleAssets = GetCompatibleGenericAssets(id);

		// Same pick as GetRandomAsset, but over the generic subset only, so an empty subset throws
		// in the same way.
		return possibleAssets[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, possibleAssets.Count)];
	}

	public List<AssetData> GetCompatibleAssets(AssetID id)
	{
		// Returns a new list in AssetsData order; changing it does not change the database.
		return AssetsData.Where(assetData => assetData.assetID.IsCompatible(id)).ToList();
	}

	public List<AssetData> GetCompatibleGenericAssets(AssetID id)
	{
		var possibleAssets = GetCompatibleAssets(id);
		var assets = new List<AssetData>();

		foreach(var asset in possibleAssets)
		{
			// An asset counts as generic when its Element does not parse as an int: "Ball" is
			// kept, "12" is dropped. The parsed number is discarded.
			if (!int.TryParse(asset.assetID.Element, out var num))
				assets.Add(asset);
		}

		return assets;
	}

	// Get the kit from in the database for a gender / team and a variation
	public List<AssetData> GetKitsFromDatabase(string gender, string teamId, string variation)
	{
		// A kit matches when Type equals gender, Element equals teamId and Variations contains
		// variation, all compared exactly. An empty result logs an error and returns null instead
		// of an empty list, so callers must null-check.
		List<AssetData> lstAssetData = AssetsData.Where(p => p.AssetId.Type == gender && p.AssetId.Element == teamId && p.AssetId.Variations.Contains(variation)).ToList();

		if(lstAssetData.Count > 0)
		{
			Debugger.LogDebug("Kit found for team id: "+teamId+"and variation: "+variation);
			return lstAssetData;
		}
		else
		{
			Debugger.LogError("Kit not found for team id: "+teamId+"and variation: "+variation);
			return null;
		}
	}

	// Get the emblem from the database for a team and a variation
	public AssetData GetEmblemsFromDatabase(string teamId, string variation)
	{
		// An emblem is fixed to Type "Team" and Category "Emblem"; only the first match is
		// returned, even if several share the team and variation.
		AssetData AssetData = AssetsData.FirstOrDefault(p => p.AssetId.Type == "Team" && p.AssetId.Category == "Emblem" && p.AssetId.Element == teamId && p.AssetId.Variations.Contains(variation));

		if(AssetData != null)
		{
			Debugger.LogDebug("Emblem found for team id: "+teamId+"and variation: "+variation);
			return AssetData;
		}
		else
		{
			Debugger.LogError("Emblem not found for team id: "+teamId+"and variation: "+variation);
			return null;
		}
	}

	// Get the stadium from the database for a team
	public AssetData GetStadiumFromDatabase(string teamId)
	{
		// A stadium needs both Type and Category to be "Stadium" and has no variation filter, so
		// the first asset for the team wins.
		AssetData AssetData = AssetsData.FirstOrDefault(p => p.AssetId.Type == "Stadium" && p.AssetId.Category == "Stadium" && p.AssetId.Element == teamId);

		if(AssetData != null)
		{
			Debugger.LogDebug("Stadium found for team id: "+teamId);
			return AssetData;
		}
		else
		{
			Debugger.LogError("Stadium not found for team id: "+teamId);
			return null;
		}
	}

	public AssetData GetGoldDirectionalParticle()
    {
        // Each particle getter builds an ID with an empty variations list and goes through
        // GetAsset, so a miss logs a warning and returns null.
        return GetAsset(new AssetID("Particle", "GUI", "GoldTrail", new List<string>()));
    }

    public AssetData GetCoinDirectionalParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "CoinTrail", new List<string>()));
    }

    public AssetData GetSkillsUpgradePlayerAuraParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "PlayerAuraSkillsUpgrade", new List<string>()));
    }

    public AssetData GetSkillsUpgradePlayerAuraPopupParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "PlayerAuraSkillsUpgradePopup", new List<string>()));
    }

    public AssetData GetSkillsTextUpgradeParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "SkillsTextUpgrade", new List<string>()));
    }
    
    public AssetData GetSkillsPentagonTextParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "SkillsPentagonText", new List<string>()));
    }
    
    public AssetData GetExperienceUpgradeParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "ExperienceUpgradeStars", new List<string>()));
    }
    
    public AssetData GetLightDustParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "LightDust", new List<string>()));
    }

    public AssetData GetEditorItemUnlockedParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "EditorItemUnlocked", new List<string>()));
    }
    
    public AssetData GetEditorItemUnlockedButtonParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "EditorItemUnlockedButton", new List<string>()));
    }

    public AssetData GetEditorItemUnlockedDotsParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "EditorItemUnlockedDots", new List<string>()));
    }

    public AssetData GetPlayerMenuDustParticle()
    {
        // This is the only particle getter that uses the "NonGUI" category.
        return GetAsset(new AssetID("Particle", "NonGUI", "PlayerMenuDust", new List<string>()));
    }

    public AssetData GetOpenChestParticle()
    {
        return GetAsset(new AssetID("Particle", "GUI", "OpenChest", new List<string>()));
    }
}
