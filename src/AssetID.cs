/*
 * Names an asset by Type, Category, Element and a list of variations, and offers three kinds of
 * comparison. IsCompatible treats the argument as a pattern in which empty fields and unlisted
 * variations match anything. IsSame requires exact equality, with the variations in the same
 * order. Equals and == compare the three fields exactly and the variations as sets, ignoring order
 * and duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AssetID
{
    public string Type;
    public string Category;
    public string Element;
    /// <summary>
    /// The list starts empty so that the parameterless and store-copy constructors can add to it;
    /// the four-argument constructor replaces it with the caller's own list reference.
    /// </summary>
    public List<string> Variations = new List<string>();

    public AssetID()
    {
    }

    public AssetID(string type, string category, string element, List<string> variations)
    {
        this.Type = type;
        this.Category = category;
        this.Element = element;
        this.Variations = variations;
    }

    public AssetID(AssetIDStore assetIdStore)
    {
        this.Type = assetIdStore.Type;
        this.Category = assetIdStore.Category;
        this.Element = assetIdStore.Element;

        foreach (var s in assetIdStore.Variations)
        {
            Variations.Add(s);
        }
    }

    /// <summary>
    /// The argument acts as the pattern: each null or empty field matches any value here, and every
    /// variation it lists must be present here, while extra variations here are allowed. Type
    /// "Ball" with Variations ["Gold"] is compatible with Ball/Skin/Fire with ["Gold", "Big"], but
    /// not the other way round. String comparisons are case-sensitive.
    /// </summary>
    public bool IsCompatible(AssetID assetId)
    {
        bool typeIsEq = string.IsNullOrEmpty(assetId.Type) || assetId.Type.Equals(Type);
        bool categoryIsEq = string.IsNullOrEmpty(assetId.Category) || assetId.Category.Equals(Category);
        bool eleIsEq = string.IsNullOrEmpty(assetId.Element) || assetId.Element.Equals(Element);
        bool varIsEq = true;
        foreach (var variation in assetId.Variations)
        {
            if (!Variations.Contains(variation))
            {
                varIsEq = false;
                break;
            }
        }

        return typeIsEq && categoryIsEq && eleIsEq && varIsEq;
    }

    /// <summary>
    /// Order counts here: ["A", "B"] against ["B", "A"] is not the same, although Equals reports
    /// the two as equal.
    /// </summary>
    public bool IsSame(AssetID assetId)
    {
        if (assetId.Type != Type) return false;
        if (assetId.Category != Category) return false;
        if (assetId.Element != Element) return false;
        if (assetId.Variations.Count != Variations.Count) return false;
        for (int i = 0; i < Variations.Count; i++)
        {
            if (assetId.Variations[i] != Variations[i]) return false;
        }

        return true;
    }

    public override string ToString()
    {
        string logText = string.Empty;
        logText += "Type: " + Type;
        logText += "\nCategory: " + Category;
        logText += "\nElement: " + Element;

        foreach (var variation in Variations)
        {
            logText += "\nVariation: " + variation;
        }

        return logText;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        AssetID other = obj as AssetID;

        if (other == null)
        {
            return false;
        }

        // The variation lists are compared as sets, so ["A", "A"] equals ["A"] and the order is
        // ignored.
        return other.Type == Type && other.Category == Category && other.Element == Element &&
               AreEqual(other.Variations, Variations);
    }

    public bool Equals(AssetID assetId)
    {
        if (assetId == null)
        {
            return false;
        }

        return assetId.Type == Type && assetId.Category == Category && assetId.Element == Element &&
               AreEqual(assetId.Variations, Variations);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int hashCode = (Category != null ? Category.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Element != null ? Element.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Type != null ? Type.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Variations != null ? SetHash(Variations) : 0);
            return hashCode;
        }
    }

    /// <summary>
    /// A hash of the variations as a set, as Equals compares them: order and repeats don't change it.
    /// </summary>
    private static int SetHash(List<string> variations)
    {
        int hashCode = 0;
        foreach (var variation in new HashSet<string>(variations))
        {
            hashCode ^= (variation != null ? variation.GetHashCode() : 0);
        }
        return hashCode;
    }

    /// <summary>
    /// Static object.Equals returns true for the same reference or two nulls and false when only
    /// one side is null; otherwise it calls the virtual Equals(object).
    /// </summary>
    public static bool operator ==(AssetID left, AssetID right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(AssetID left, AssetID right)
    {
        return !Equals(left, right);
    }

    /// <summary>
    /// Builds a set from A and checks that B has exactly the same distinct members; a null list
    /// makes the HashSet constructor or SetEquals throw ArgumentNullException.
    /// </summary>
    private bool AreEqual<T>(IList<T> A, IList<T> B)
    {
        HashSet<T> hashSet = new HashSet<T>(A);
        return hashSet.SetEquals(B);
    }
}
