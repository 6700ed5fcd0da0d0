/*
 * Gives lazy, shared access to the window manager settings asset. The first read of Settings loads
 * the Resources asset named WindowManagerSettings and caches it in the static field. If the asset
 * is missing, an error is logged and null is returned, and each later read tries to load it again.
 */
using UnityEngine;
using DebugTools;
using ElmeNex;

/// <summary>
/// Window manager settings manager.
/// </summary>
public static class WindowManagerSettingsManager
{
    public const string resources = "Assets/ElmeNex/GUI/Resources";

    /// <summary>
    /// Window manager settings.
    /// </summary>
    public static WindowManagerSettings settings;

    #region properties

    /// <summary>
    /// Gets the window manager settings.
    /// </summary>
    /// <value>The window manager settings.</value>
    public static WindowManagerSettings Settings
    {
        get
        {
            if (settings == null)
            {
                LoadSettings();
            }
            return settings;
        }
        private set
        {
            settings = value;
        }
    }

    #endregion /* properties */

    public static void LoadSettings()
    {
        Debugger.LogInfo("Loading settings from scriptable object.");

        settings = Resources.Load("WindowManagerSettings", typeof(WindowManagerSettings)) as WindowManagerSettings;

        if (settings == null)
        {
            Debugger.LogError("There are no settings to load.");
        }
    }
}
