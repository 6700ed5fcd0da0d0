/*
 * Loads the AdsManagerSettings asset from Resources the first time Settings is read, then reuses
 * the cached static instance.
 */
using DebugTools;
using UnityEngine;

public static class AdsManagerSettingsManager
{
    public const string location = "Assets/AdsManager/Resources";
    static AdsManagerSettings settings;

    public static AdsManagerSettings Settings
    {
        get
        {
            // If the asset is missing, settings stays null. Each later read then retries the load,
            // logs the error again and returns null.
            if (settings == null)
                LoadSettings();
            return settings;
        }
        private set { settings = value; }
    }

    public static void LoadSettings()
    {
        Debugger.LogInfo("Loading settings from scriptable object.", default(LogColor), default(LogStyle));
        settings = Resources.Load("AdsManagerSettings", typeof(AdsManagerSettings)) as AdsManagerSettings;
        if (settings == null)
        {
            Debugger.LogError("There are no settings to load.", default(LogColor), default(LogStyle));
        }
    }
}
