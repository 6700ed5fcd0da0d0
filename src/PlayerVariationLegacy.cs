/*
 * Static lookup tables translate short legacy codes into named variation values for heads, hair,
 * facial state, mouth, skin colour, clothes and emblems. Each table uses the default string
 * comparer, so its keys are case-sensitive.
 */
using System.Collections.Generic;

public class PlayerVariationLegacy
{
    public static readonly Dictionary<string, string> HeadShortCodeLegacyDictionary = new Dictionary<string, string>()
    {
        {"HA", "Head_1"},
        {"HM", "Head_2"},
        {"HN", "Head_3"},
        {"HR", "Head_4"},
        {"HT", "Head_5"}
    };

    /// <summary>
    /// Codes can share a value: "C" and "CO" both give "HairBrown", and "1" and "M" both give
    /// "HairDark", so a value can't be mapped back to a single code.
    /// </summary>
    public static readonly Dictionary<string, string> HairLegacyDictionary = new Dictionary<string, string>()
    {
        {"1", "HairDark"},
        {"C", "HairBrown"},
        {"CO", "HairBrown"},
        {"M", "HairDark"},
        {"R", "HairBlond"},
        {"RO", "HairBlondDark"}
    };

    public static readonly Dictionary<string, string> StateLegacyDictionary = new Dictionary<string, string>()
    {
        {"Angry", "Angry"},
        {"Happy", "Happy"},
        {"Normal", "Normal"}
    };

    /// <summary>
    /// This table has a single key, so indexing it with any code other than "Mouth" throws
    /// KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, string> MouthLegacyDictionary = new Dictionary<string, string>()
    {
        {"Mouth", "Open"},
    };

    public static readonly Dictionary<string, string> SkinColorLegacyDictionary = new Dictionary<string, string>()
    {
        {"B", "White"},
        {"N", "Black"},
        {"M", "Brown"},
        {"R", "Red"}
    };

    public static readonly Dictionary<string, string> ClothesLegacyDictionary = new Dictionary<string, string>()
    {
        {"1", "Kit1"},
        {"2", "Kit2"},
        {"3", "Kit3"},
        {"G", "KitG"}
    };

    public static readonly Dictionary<string, string> EmblemsLegacyDictionary = new Dictionary<string, string>()
    {
        {"Round", "Round"},
        {"Flat", "Flat"}
    };
}
