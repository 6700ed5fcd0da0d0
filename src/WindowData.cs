/*
 * A serializable description of one window for the window manager database. It holds the window's
 * type, prefab path and id, its animations and connections, its level and priority, and its
 * history and back rules. It also holds the preload list, the allowed and forbidden windows, the
 * navigation action and the effect name.
 */
using System;
using ElmeNex;
using System.Collections.Generic;

[Serializable]
public class WindowData
{
    public WindowType windowType;
    public string prefabPath;
    public WindowId windowId;
    /// <summary>
    /// The list fields start empty, except connections, which stays null until assigned. The
    /// constructor replaces every list with the reference passed in, without copying, so the caller
    /// and this record share the same lists.
    /// </summary>
    public List<GUIAnimation> animations = new List<GUIAnimation>();
    public List<WindowId> connections;
    public int level;
    public bool cantGoBack;
    public bool clearHistory;
    public bool resetAtHide;
    public List<WindowId> specificPreload = new List<WindowId>();
    public int priority;
    public bool canBeDismissed;
    public List<WindowId> allowedWindows = new List<WindowId>();
    public List<WindowId> forbiddenWindows = new List<WindowId>();
    public NavigationAction navigationAction;
    public string effect;

    public WindowData(WindowType windowType, string prefabPath, WindowId windowId
        ,List<GUIAnimation> animations, List<WindowId> connections,
        int level, bool cantGoBack, bool clearHistory, bool resetAtHide,
        List<WindowId> specificPreload, int priority, bool canBeDismissed, 
        List<WindowId> allowedWindows, List<WindowId> forbiddenWindows,
        NavigationAction navigationAction, string effect)
    {
        this.windowType = windowType;
        this.prefabPath = prefabPath;
        this.windowId = windowId;
        this.animations = animations;
        this.connections = connections;
        this.level = level;
        this.cantGoBack = cantGoBack;
        this.clearHistory = clearHistory;
        this.resetAtHide = resetAtHide;
        this.specificPreload = specificPreload;
        this.priority = priority;
        this.canBeDismissed = canBeDismissed;
        this.allowedWindows = allowedWindows;
        this.forbiddenWindows = forbiddenWindows;
        this.navigationAction = navigationAction;
        this.effect = effect;
    }
}
