/*
 * An asset of window manager settings: relative and full paths for the database, flow chart,
 * canvas, windows and shared animations; default durations for navigation and popups; and flags
 * for stopping coroutines and cancelling invokes. WindowManagerSettingsManager loads it from
 * Resources.
 */
#region Imports
using ElmeNex;
using UnityEngine;
#endregion

/// <summary>
/// Window manager settings.
/// </summary>
public class WindowManagerSettings : ScriptableObject
{
    public string databasePath;
    public string databaseFullPath;
    public string flowChartPath;
    public string flowChartFullPath;
    public string canvasPath;
    public string canvasFullPath;
    public string windowsPath;

    public string animationCommonNavigationPath;
    public string animationCommonPopupPath;
    public string animationsSubfolderName;

    public float navigationDefaultDuration;
    public float popupDefaultDuration;

    public bool stopAllCoroutines;
    public bool cancelAllInvokes;
}
