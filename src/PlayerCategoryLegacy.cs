/*
 * Lookup tables that map category names to their current names. Underscored shoulder and shorts
 * names become the joined forms. Emblem, stadium and all eighteen current player categories map to
 * themselves, so a name that is already current comes back unchanged. Keys use the default
 * case-sensitive comparer.
 */
using System.Collections.Generic;

public class PlayerCategoryLegacy
{
    /// <summary>
    /// Has only four entries. Looking up any other name with the indexer throws
    /// KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public static readonly Dictionary<string, string> CategoryLegacyDictionary = new Dictionary<string, string>()
    {
        {"Shorts_Left", "ShortsLeft"},
        {"Shorts_Right", "ShortsRight"},
        {"Shoulder_Right", "ShoulderRight"},
        {"Shoulder_Left", "ShoulderLeft"},
    };
    
    public static readonly Dictionary<string, string> EmblemCategoryLegacyDictionary = new Dictionary<string, string>()
    {
        {"Emblem", "Emblem"}        
    };
    
    public static readonly Dictionary<string, string> StadiumCategoryLegacyDictionary = new Dictionary<string, string>()
    {
        {"Stadium", "Stadium"}        
    };
    
    /// <summary>
    /// Holds the same eighteen names as HeadSoccerDatabaseConstants.PlayerCategories, each mapped
    /// to itself.
    /// </summary>
    public static readonly Dictionary<string, string> PlayerCategoriesDictionary = new Dictionary<string, string>()
    {
        { "Head",          "Head" },
        { "Hair",          "Hair" },
        { "Eye",           "Eye" },
        { "Mouth",         "Mouth" },
        { "Nose",          "Nose" },
        { "Beard",         "Beard" },
        { "Body",          "Body" },
        { "ShoulderLeft",  "ShoulderLeft" },
        { "ShoulderRight", "ShoulderRight" },
        { "ArmLeft",       "ArmLeft" },
        { "ArmRight",      "ArmRight" },
        { "HandLeft",      "HandLeft" },
        { "HandRight",     "HandRight" },
        { "ShortsLeft",    "ShortsLeft" },
        { "ShortsRight",   "ShortsRight" },
        { "LegLeft",       "LegLeft" },
        { "LegRight",      "LegRight" },
        { "Foot",          "Foot" }
    };

}
