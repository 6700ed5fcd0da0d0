/*
 * Pairs an AssetID with the resource path the asset is loaded from. It builds a slash-separated
 * store path from the ID's parts in one of three orders. A missing path can be filled from the
 * HeadSoccerAssetDatabase singleton. Equality and hashing go by the AssetID alone, so two entries
 * with different paths but the same ID compare equal.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

[System.Serializable]
public class AssetData
{
    /// <summary>
    /// The AssetId property returns this same object reference.
    /// </summary>
    public AssetID assetID;

    public string ResourcePath;

    public AssetData()
    {
        this.assetID = new AssetID();
    }

    public AssetData(AssetID assetID)
    {
        this.assetID = assetID;
    }

    public AssetData(AssetID assetID, string resourcePath)
    {
        this.assetID = assetID;
        this.ResourcePath = resourcePath;
    }

    /// <summary>
    /// Builds a fresh AssetID from the store's ID, so the variation list is copied element by
    /// element.
    /// </summary>
    public AssetData(AssetDataStore assetDataStore)
    {
        assetID = new AssetID(assetDataStore.assetID);
        ResourcePath = assetDataStore.ResourcePath;
    }

    public AssetID AssetId
    {
        get { return assetID; }
    }

    public void SetResourcePath(string path)
    {
        ResourcePath = path;
    }

    /// <summary>
    /// A null order and "CEV" give Type, Category, Element and then the variations, "ECV" swaps
    /// Category and Element, and "EVC" moves Category to the end; any other order returns an empty
    /// string. For example Type "Ball", Category "Skin", Element "Fire" and Variations ["Gold"]
    /// give "[T]Ball/[C]Skin/[E]Fire/[V]Gold", or "[T]Ball/[E]Fire/[V]Gold/[C]Skin" with "EVC".
    /// </summary>
    public string GetStorePath(string order= null)
    {
        string path = string.Empty;
        if (order == null)
        {
            path = "[T]" + AssetId.Type + "/[C]" + AssetId.Category + "/[E]" + AssetId.Element;

            foreach (var variation in AssetId.Variations)
            {
                path += "/[V]" + variation;
            }
        }
        else
        {
            switch (order)
            {
                case "CEV":
                    path = GetStorePath();
                    break;
                
                case "ECV":
                    path = "[T]" + AssetId.Type + "/[E]" + AssetId.Element + "/[C]" + AssetId.Category;
                    foreach (var variation in AssetId.Variations)
                    {
                        path += "/[V]" + variation;
                    }

                    break;
                
                case "EVC":
                    path = "[T]" + AssetId.Type + "/[E]" + AssetId.Element;
                    foreach (var variation in AssetId.Variations)
                    {
                        path += "/[V]" + variation;
                    }

                    path += "/[C]" + AssetId.Category;

                    break;
            }
        }

        return path;
    }

    /// <summary>
    /// Only a null path triggers the lookup, so an empty string is kept; if the database has no
    /// asset with this ID, the path stays null.
    /// </summary>
    public void CheckResourcePath()
    {
        if (ResourcePath == null)
        {
            AssetData data = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase.GetAsset(assetID);

            if (data != null)
            {
                ResourcePath = data.ResourcePath;
            }
        }
    }

    public override string ToString()
    {
        string logText = string.Empty;
        logText = assetID.ToString();
        logText += "\n" + ResourcePath;
        return logText;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        AssetData other = obj as AssetData;

        if (other == null)
        {
            return false;
        }

        // Uses AssetID's == operator, so the two IDs match when their Type, Category and Element
        // are the same and their variations form the same set.
        return other.AssetId == assetID;
    }

    public bool Equals(AssetData assetData)
    {
        if (assetData == null)
        {
            return false;
        }

        return assetData.AssetId == assetID;
    }

    public override int GetHashCode()
    {
        return assetID != null ? assetID.GetHashCode() : 0;
    }

    /// <summary>
    /// The two-argument Equals here is the static object.Equals, which returns true for the same
    /// reference or two nulls and false when only one side is null; otherwise it calls the virtual
    /// Equals(object).
    /// </summary>
    public static bool operator ==(AssetData left, AssetData right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(AssetData left, AssetData right)
    {
        return !Equals(left, right);
    }
};
