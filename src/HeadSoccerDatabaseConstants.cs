/*
 * Shared string constants for the database: bracketed prefixes, kit and team/stadium names, and
 * ordered name lists. The lists cover player body parts, team parts, eye and mouth expression
 * states, and editor categories. It holds values only, with no logic.
 */
using System.Collections.Generic;

public class HeadSoccerDatabaseConstants
{
    /// <summary>
    /// Const strings are copied into the code that uses them at compile time, so a change takes
    /// effect only after that code is recompiled.
    /// </summary>
    public const string TypePrefix = "[T]";
    public const string CategoryPrefix = "[C]";
    public const string ElementPrefix = "[E]";
    public const string VariationPrefix = "[V]";
    public const string PartPrefix = "[R]";

    public const string Kit1 = "Kit1";
    public const string Kit2 = "Kit2";
    public const string Kit3 = "Kit3";
    public const string KitG = "KitG";
    public const string TeamType = "Team";
    public const string Stadium = "Stadium";
    /// <summary>
    /// Static readonly fixes only the reference. Any caller can still add or remove items, and
    /// every other user sees the change.
    /// </summary>
    public static readonly List<string> PlayerCategories = new List<string>()
    {
        "Head",
        "Hair",
        "Eye",
        "Mouth",
        "Nose",
        "Beard",
        "Body",
        "ShoulderLeft",
        "ShoulderRight",
        "ArmLeft",
        "ArmRight",
        "HandLeft",
        "HandRight",
        "ShortsLeft",
        "ShortsRight",
        "LegLeft",
        "LegRight",
        "Foot"
    };

    public static readonly List<string> TeamCategories = new List<string>()
    {
        "Emblem",
        "Stadium",
        "Kit"
    };

    public static readonly List<string> EyesStates = new List<string>()
    {
        "Normal",
        "Angry",
        "Happy",
    };

    /// <summary>
    /// Has one more state than EyesStates, "Open".
    /// </summary>
    public static readonly List<string> MouthStates = new List<string>()
    {
        "Normal",
        "Angry",
        "Happy",
        "Open",
    };

    /// <summary>
    /// Uses "Eyes" and "Skin", while PlayerCategories uses "Eye" and has no "Skin". Exact string
    /// comparisons between the two lists fail for those names.
    /// </summary>
    public static readonly List<string> EditorCategories = new List<string>()
    {
        "Head",
        "Hair",
        "Eyes",
        "Nose",
        "Mouth",
        "Beard",
        "Skin"
    };
}
