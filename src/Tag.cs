/*
 * A key/value pair used as one tag of an InventoryItemID, convertible to and from a "key:value"
 * string. Equality and hashing ignore case, so tag lists compare case-insensitively in set
 * operations.
 */
using System;
using System.Linq;
using DebugTools;

[Serializable]
public class Tag
{
    public string Key;
    public string Value;
    public const char SPLITCHARACTER = ':';

    public Tag(string key, string value)
    {
        Key = key;
        Value = value;
    }

    public Tag(string keyValue)
    {
        var splitValues = keyValue.Split(SPLITCHARACTER);
        // "Type:Ball" gives Key "Type" and Value "Ball". "a:b:c" or "ab" split into 3 or 1 parts,
        // which logs an error and leaves Key and Value null.
        if (splitValues.Length != 2)
        {
            Debugger.LogError($"Unable to deserialize the Tag: {keyValue}. Unexpected behaviour may occur.");
        }
        else
        {
            Key = splitValues[0];
            Value = splitValues[1];
        }
    }

    private bool IsSame(Tag tagToCompare)
    {
        return string.Compare(Key, tagToCompare.Key, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(Value, tagToCompare.Value, StringComparison.OrdinalIgnoreCase) == 0;
    }

    public Tag Copy()
    {
        return new Tag(Key, Value);
    }

    public override string ToString()
    {
        // A part containing ':' could not be split back into the same two parts, so serialization
        // is refused and null is returned.
        if (!Key.Contains(SPLITCHARACTER) && !Value.Contains(SPLITCHARACTER))
        {
            return Key + SPLITCHARACTER + Value;
        }

        Debugger.LogError($"Unable to serialize the Tag with Key {Key} and Value {Value}. Unexpected behaviour may occur.");

        return null;
    }

    #region Comparer
    public override bool Equals(object obj)
    {
        if (obj == null) return false;

        var objAsPart = obj as Tag;

        if (objAsPart == null) return false;

        return IsSame(objAsPart);
    }

    public bool Equals(Tag tagToCompare)
    {
        if (tagToCompare == null) return false;

        return IsSame(tagToCompare);
    }

    public override int GetHashCode()
    {
        // Hashes with the same case-insensitive comparer that IsSame uses, so "Color:Red" and
        // "color:RED" compare equal and share a hash.
        return StringComparer.OrdinalIgnoreCase.GetHashCode(Key ?? string.Empty) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(Value ?? string.Empty);
    }

    public static bool operator ==(Tag left, Tag right)
    {
        return object.Equals(left, right);
    }

    public static bool operator !=(Tag left, Tag right)
    {
        return !object.Equals(left, right);
    }
    #endregion
}
