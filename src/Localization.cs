/*
 * The game's strings in the chosen language. Load reads a language file: "KEY = value" lines (the
 * strings assets under Resources "Languages/Strings/") or one JSON object of key/value pairs (as the
 * server may send). Get gives the value of a key in the current language, else in English, else the
 * key itself.
 */
using System.Collections.Generic;
using DebugTools;
using LitJson;
using UnityEngine;

public static class Localization
{
    private const string DefaultLanguage = "English";
    private const string StringsPath = "Languages/Strings/";
    private const string ImagesPath = "Languages/Images/";

    private static Dictionary<string, string> strings = new Dictionary<string, string>();
    private static Dictionary<string, string> fallback;

    /// <summary>
    /// The language last loaded.
    /// </summary>
    public static string language { get; private set; } = DefaultLanguage;

    public static void Load(string language, string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            Debugger.LogWarning("Localization: no strings for " + language + "; keeping " + Localization.language);
            return;
        }
        strings = Parse(text);
        Localization.language = language;
        if (language == DefaultLanguage)
            fallback = strings;
    }

    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key))
            return key;
        string value;
        if (strings.TryGetValue(key, out value) || Fallback.TryGetValue(key, out value))
            return value;
        return key;
    }

    /// <summary>
    /// The image of a key in the current language (Resources "Languages/Images/<language>/<key>"), else in English.
    /// </summary>
    public static Texture LoadLocalizedImage(string key)
    {
        return Resources.Load<Texture>(ImagesPath + language + "/" + key) ?? Resources.Load<Texture>(ImagesPath + DefaultLanguage + "/" + key);
    }

    private static Dictionary<string, string> Fallback
    {
        get
        {
            if (fallback == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(StringsPath + DefaultLanguage);
                fallback = asset != null ? Parse(asset.text) : new Dictionary<string, string>();
            }
            return fallback;
        }
    }

    private static Dictionary<string, string> Parse(string text)
    {
        string trimmed = text.Trim().TrimStart('\uFEFF');
        if (trimmed.StartsWith("{"))
        {
            try
            {
                return JsonMapper.ToObject<Dictionary<string, string>>(trimmed) ?? new Dictionary<string, string>();
            }
            catch (JsonException e)
            {
                Debugger.LogWarning("Localization: not a strings object, reading it as lines. " + e.Message);
            }
        }
        Dictionary<string, string> result = new Dictionary<string, string>();
        foreach (string line in text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator <= 0)
                continue;
            string key = line.Substring(0, separator).Trim().TrimStart('\uFEFF');
            if (key.Length == 0 || key.StartsWith("//"))
                continue;
            result[key] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
        }
        return result;
    }
}
