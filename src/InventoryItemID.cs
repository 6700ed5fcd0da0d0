/*
 * Identifies an inventory item by a list of key/value Tags. Two IDs are equal when they hold the
 * same number of tags and one's tags are all in the other; compatibility only needs the other ID's
 * tags to be a subset of this one's. Except uses Tag's overridden Equals and GetHashCode, so both
 * checks compare tags case-insensitively. The helpers read, replace or strip tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;

[Serializable]
public class InventoryItemID
{
    public List<Tag> Tags = new List<Tag>();

    public InventoryItemID()
    {
        
    }

    /// <summary>
    /// Stores the caller's list itself, so later changes to that list show up in this ID.
    /// </summary>
    public InventoryItemID(List<Tag> Tags)
    {
        this.Tags = Tags;
    }

    public bool IsCompatible(InventoryItemID inventoryItemIdToCompare)
    {
        // We check if the tags in inventoryItemIdToCompare are all contained in Tags, which means that this object
        // is compatible with object Id
        return !inventoryItemIdToCompare.Tags.Except(Tags).Any();
    }

    private bool IsSame(InventoryItemID inventoryItemIdToCompare)
    {
        return (Tags.Count == inventoryItemIdToCompare.Tags.Count && (!Tags.Except(inventoryItemIdToCompare.Tags).Any()));
    }

    public InventoryItemID Copy()
    {
        var inventoryItemID = new InventoryItemID();

        foreach (var tag in Tags)
        {
            // Tags are copied one by one, so changing the copy's tags leaves this ID untouched.
            inventoryItemID.Tags.Add(tag.Copy());
        }

        return inventoryItemID;
    }

    public override string ToString()
    {
        var stringId = string.Empty;
        foreach (var tag in Tags)
        {
            // Each tag is prefixed with a newline: {Type:Ball} gives "\nType:Ball", and no tags
            // give an empty string.
            stringId += "\n" + tag.Key + ":" + tag.Value;
        }

        return stringId;
    }

    #region Comparer
    public override bool Equals(object obj)
    {
        if (obj == null) return false;

        InventoryItemID objAsPart = obj as InventoryItemID;

        if (objAsPart == null) return false;

        return IsSame(objAsPart);
    }

    public bool Equals(InventoryItemID inventoryItemIdToCompare)
    {
        if (inventoryItemIdToCompare == null) return false;

        return IsSame(inventoryItemIdToCompare);
    }

    public override int GetHashCode()
    {
        // IsSame compares tag count and tag membership, so only the count is guaranteed equal for equal IDs
        return Tags.Count;
    }

    public static bool operator ==(InventoryItemID left, InventoryItemID right)
    {
        // object.Equals returns true for two nulls and false for one null; otherwise it calls the
        // Equals override, which compares tags.
        return object.Equals(left, right);
    }

    public static bool operator !=(InventoryItemID left, InventoryItemID right)
    {
        return !object.Equals(left, right);
    }
    #endregion

    public bool Contains(string key, string value)
    {
        // Key and value are compared case-sensitively here, unlike Tag equality.
        return Tags.Any(tag => tag.Key == key && tag.Value == value);
    }
    
    public string GetTagValue(string key)
    {
        foreach (var tag in Tags)
        {
            if (tag.Key == key)
            {
                // Returns the first tag with this key. A missing key logs a warning and returns an
                // empty string.
                return tag.Value;
            }
        }
        
        Debugger.LogWarning($"Tag {key} not found!");
        return string.Empty;
    }

    public void ChangeTag(string oldKey, string oldValue, string newKey, string newValue)
    {
        // Matches on the key alone and takes the first tag with that key.
        var tagToUpdate = Tags.FirstOrDefault(tag => tag.Key == oldKey);

        if (tagToUpdate != null)
        {
            var index = Tags.IndexOf(tagToUpdate);

            // A new Tag replaces the old one at the same index, which keeps tag order and leaves
            // any other list holding the old Tag instance unchanged.
            tagToUpdate = new Tag(newKey, newValue);
            
            Tags.RemoveAt(index);
            Tags.Insert(index, tagToUpdate);
        }
        else
        {
            Debugger.LogError($"Tag with key {oldKey} not found in object with ID {ToString()}");
        }
    }

    public InventoryItemID WithoutVariations()
    {
        var value = new InventoryItemID();
        
        // The new ID shares the same Tag instances instead of copying them, and drops every
        // "Color" and "Variation" tag.
        value.Tags.AddRange(Tags.Where(tag => tag.Key != "Color" && tag.Key != "Variation"));

        return value;
    }
}
