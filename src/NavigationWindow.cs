/*
 * A screen of the window flow chart. It knows the windows it connects to (navigation is allowed
 * only along a connection) and its level in the chart: connected windows of a lower level are the
 * ones it goes back to, the closest level first.
 */
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Utils;

[System.Serializable]
public class NavigationWindow : Window
{
    public int Level { get; private set; }
    public bool CantGoBack { get; private set; }
    public bool ClearHistory { get; private set; }
    public List<WindowId> SpecificPreload { get; private set; }
    public List<NavigationWindow> ConnectedWindows { get; private set; }

    /// <summary>
    /// True when the window shown before this one is one it may go back to.
    /// </summary>
    public bool CanReturnToPreviousWindow
    {
        get
        {
            if (CantGoBack || !Singleton<WindowManager>.IsInstanceValid)
                return false;
            List<WindowId> history = Singleton<WindowManager>.Instance.WindowHistory;
            int index = history.IndexOf(WindowId);
            return index >= 0 && index + 1 < history.Count && GetBackWindowsId().Contains(history[index + 1]);
        }
    }

    internal NavigationWindow(WindowData windowData) : base(windowData)
    {
        Level = windowData.level;
        CantGoBack = windowData.cantGoBack;
        ClearHistory = windowData.clearHistory;
        SpecificPreload = windowData.specificPreload ?? new List<WindowId>();
        ConnectedWindows = new List<NavigationWindow>();
    }

    internal void AddConnection(NavigationWindow window)
    {
        if (window != null && window != this && !ConnectedWindows.Contains(window))
            ConnectedWindows.Add(window);
    }

    /// <summary>
    /// Sorts the connections by level, highest first, so the closest back window comes first.
    /// </summary>
    internal void ReorderConnectedWindows()
    {
        ConnectedWindows = ConnectedWindows.OrderByDescending(w => w.Level).ToList();
    }

    public bool IsConnectedTo(NavigationWindow window)
    {
        return window != null && ConnectedWindows.Contains(window);
    }

    public List<NavigationWindow> GetInmediateBackWindows()
    {
        return ConnectedWindows.Where(w => w.Level < Level).ToList();
    }

    public List<WindowId> GetBackWindowsId()
    {
        return GetInmediateBackWindows().Select(w => w.WindowId).ToList();
    }

    /// <summary>
    /// The most recent window of the history (newest first) that this window goes back to.
    /// </summary>
    public WindowId GetBackWindowByHistory(List<NavigationWindow> history)
    {
        List<NavigationWindow> backWindows = GetInmediateBackWindows();
        NavigationWindow found = history.FirstOrDefault(w => w != null && backWindows.Contains(w));
        return found != null ? found.WindowId : GetBackWindowsId()[0];
    }
}
