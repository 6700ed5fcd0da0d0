using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

public class WindowManager : PersistentSingleton<WindowManager> {
    /// <summary>
    ///  A back result with multiple options.
    /// </summary>
    public enum BackResult
    {
        NavigationCantGoBack,
        NavigationBack,
        PopupCantBeDissmissed,
        PopupBack
    }

    /// <summary>
    /// Back event handler.
    /// </summary>
    public delegate void WindowManagerBackHandler(BackResult result, WindowId lastWindowId, WindowId currentWindowId);

    /// <summary>
    /// Handler to check de window manager current state.
    /// </summary>
    public delegate void WindowManagerStateHandler(bool state);

    /// <summary>
    /// Enum of the different type of history action.
    /// </summary>
    private enum HistoryAction
    {
        Add,
        NoAdd,
        ClearAndAdd,
        Trim,
        ClearByConfiguration
    }

    [SerializeField] private GameObject canvasGO;
    public WindowManagerDatabase database;
    private readonly List<Window> windows = new List<Window>();

    [SerializeField] private int effectDownsampleFactor = 1;
    private Texture2D screenTexture;

    /// <summary>
    ///     Flag to check if the system is animating.
    /// </summary>
    private bool isAnimating;

    private readonly List<Window> windowsInAnimation = new List<Window>();
    private readonly List<Window> windowsLoaded = new List<Window>();
    private readonly List<Window> windowsUnloaded = new List<Window>();
    private readonly List<Window> windowsToLoad = new List<Window>();
    private readonly List<Window> windowsToUnload = new List<Window>();
    private bool isProcessingPopup;
    private MemoryManagement preLoadManagement;
    private MemoryManagement unLoadManagement;
    private bool preLoadDaemonRunning;
    private bool postUoadDaemonRunning;

    /// <summary>
    /// Delegate to notify that a daemon finished its cycle.
    /// </summary>
    public delegate void DaemonFinishedHandler();

    public WindowManager() {
    }

    /// <summary>
    /// Flag to check if the window manager has been initialized.
    /// </summary>
    public bool Initialized { get; private set; }

    /// <summary>
    /// Current canvas of the window manager.
    /// </summary>
    public Canvas Canvas { get; private set; }

    /// <summary>
    /// Current navigation window of the window manager.
    /// </summary>
    public NavigationWindow CurrentWindow { get; private set; }

    /// <summary>
    /// Last windows in history.
    /// </summary>
    public List<WindowId> WindowHistory { get; private set; }

    /// <summary>
    /// Current popup in window manager.
    /// </summary>
    public PopupWindow CurrentPopup { get; private set; }

    /// <summary>
    /// Number of popup in the stack.
    /// </summary>
    public List<PopupWindow> PopupStack { get; private set; }

    /// <summary>
    /// Queue of popup and configuration. Used to store popup until windows is the appropriate
    /// </summary>
    public List<PopupAndConfiguration> PopupQueue { get; private set; }

    /// <summary>
    /// Property to check if the window manager is animating.
    /// </summary>
    private bool IsAnimating {
        get { return isAnimating; }
        set {
            isAnimating = value;
            if (OnStateChanged != null)
                OnStateChanged(IsReady);
        }
    }

    /// <summary>
    /// Property to check if the window manager is processing a popup.
    /// </summary>
    public bool IsProcessingPopup {
        get { return isProcessingPopup; }
        set {
            isProcessingPopup = value;
            if (OnStateChanged != null)
                OnStateChanged(IsReady);
        }
    }

    /// <summary>
    /// Property to check if the system is ready.
    /// </summary>
    public bool IsReady => !IsAnimating && !IsProcessingPopup;

    /// <summary>
    /// Pre-Show notification handler.
    /// </summary>
    public event Window.LogicHandler OnWindowPreShow;

    /// <summary>
    /// Pre-Hide notification handler.
    /// </summary>
    public event Window.LogicHandler OnWindowPreHide;

    /// <summary>
    /// Animation start notification handler.
    /// </summary>
    public event Window.AnimationHandler OnWindowAnimationStart;

    /// <summary>
    /// Animation end notification handler.
    /// </summary>
    public event Window.AnimationHandler OnWindowAnimationEnd;

    /// <summary>
    /// Window shown notification handler.
    /// </summary>
    public event Window.ViewHandler OnWindowShown;

    /// <summary>
    /// Window hidden notification handler.
    /// </summary>
    public event Window.ViewHandler OnWindowHidden;

    /// <summary>
    /// Visibility change notification handler.
    /// </summary>
    public event Window.VisibilityHandler OnVisibilityChanged;

    /// <summary>
    /// State change handler.
    /// </summary>
    public event WindowManagerStateHandler OnStateChanged;

    /// <summary>
    /// Back event notification handler.
    /// </summary>
    public event WindowManagerBackHandler OnBack;

    /// <summary>
    /// Preload daemon finish event. It's triggered when the preload daemon has no more windows to preload.
    /// </summary>
    public event DaemonFinishedHandler OnPreloadDaemonCicleFinish;

    /// <summary>
    /// Post unload finish event. It's triggered when the post unload daemon has no more windows to unload.
    /// </summary>
    public event DaemonFinishedHandler OnPostUnloadDaemonCicleFinish;

    /// <summary>
    /// Init all the variables.
    /// </summary>
    private void Awake() {
        WindowHistory = new List<WindowId>();
        PopupStack = new List<PopupWindow>();
        PopupQueue = new List<PopupAndConfiguration>();
    }

    /// <summary>
    /// Init the window manager using the data from a fileName.
    /// </summary>
    /// <param name="windowToStart">Window in which the navigation will start.</param>
    /// <param name="loadStrategy">Memory strategy to use, by default it won't preload anything.</param>
    /// <param name="effectDownSampleFactor">Factor to rescale the effect screenshot. Used to escalate down the image for performance purposes.</param>
    public void Init(WindowId windowToStart, MemoryManagement loadStrategy = null, int effectDownSampleFactor = 1) {
        if (Initialized) {
            Debugger.LogWarning("Window manager already initialized. Skipping.");
            return;
        }

        WindowManagerSettingsManager.LoadSettings();

        database = Resources.Load(typeof(WindowManagerDatabase).ToString(), typeof(WindowManagerDatabase)) as WindowManagerDatabase;

        if (database == null)
            Debugger.LogError("Database not found please check the path: 'Assets/ElmeNex/GUI/Resources' or use Update database in WindowManager menu.");

        if (!canvasGO) {
            if (database.canvas == null) {
                Debugger.LogError("Canvas not found please check the path: '" + WindowManagerSettingsManager.Settings.canvasPath + "' or use Update database in WindowManager menu.");
                return;
            }
            canvasGO = Instantiate(database.canvas);
            canvasGO.transform.SetParent(transform);
        }
        Canvas = canvasGO.GetComponent<Canvas>();
        
        Canvas.gameObject.AddComponent<InputAndroidBackNavigation>();
        var backBehaviour = Canvas.GetComponent<InputAndroidBackNavigation>();
        if (backBehaviour != null)
        {
            backBehaviour.Init();
        }
        else
        {
            Debugger.LogWarning("Unable to find InputAndroidBackNavigation within the Canvas game object. The back button won't be captured.");
        }

        // Builds windows from data.
        GenerateWindowsFromDatabase();

        WindowHistory.Clear();


        if (loadStrategy == null)
            preLoadManagement = new MemoryManagement(WindowCategory.None, -1f);
        else
            preLoadManagement = loadStrategy;

        if (loadStrategy == null)
            unLoadManagement = new MemoryManagement(WindowCategory.None, -1f);
        else
            unLoadManagement = loadStrategy;

        effectDownsampleFactor = effectDownSampleFactor;

        SetWindow(windowToStart, HistoryAction.Add);

        Initialized = true;
        
        windowsUnloaded.AddRange(windows);
        CheckWindowsToLoad();
    }

    /// <summary>
    /// Generates the windows defined in the database.
    /// </summary>
    private void GenerateWindowsFromDatabase() {
        foreach (var windowData in database.WindowsData)
            switch (windowData.windowType) {
                case WindowType.Navigation:
                    windows.Add(new NavigationWindow(windowData));
                    break;
                case WindowType.Popup:
                    windows.Add(new PopupWindow(windowData));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        foreach (var windowData in database.WindowsData)
        {
            var win = GetWindow( windowData.windowId);
            if (win is NavigationWindow navigationWindow)
            {
                foreach (var connection in windowData.connections)
                    navigationWindow.AddConnection(GetWindow(connection) as NavigationWindow);
                
                navigationWindow.ReorderConnectedWindows();
            }
        }
    }

      /// <summary>
    /// Load the given window and notify it to the system.
    /// </summary>
    /// <param name="window"></param>
    private void LoadWindow(Window window) {
        if (!windowsLoaded.Contains(window)) {
            var windowResource = Instantiate(Resources.Load(window.PrefabPath)) as GameObject;
            if (windowResource != null) {
                window.Load(windowResource, canvasGO);
                RegisterWindowAsLoaded(window);
                Debugger.LogVerbose("Window: " + window.WindowId + " loaded.", LogColor.Violeta);
                if (windowsToLoad.Contains(window)) {
                    windowsToLoad.Remove(window);
                    Debugger.LogVerbose("Window: " + window.WindowId + " removed from windows to load queue.", LogColor.Yellow);
                }
            }else
                Debugger.LogError("The resource you have load is not a prefab. Check if in the folder the prefab is stored there are files with the same name.");
        }
        else
            Debugger.LogVerbose("Window: " + window.WindowId + " already loaded. Skipping");
    }

    /// <summary>
    /// UnLoad the given window and notify it to the system.
    /// </summary>
    /// <param name="window"></param>
    private void UnLoadWindow(Window window) {
        if (windowsLoaded.Contains(window)) {
            if (!window.IsActive) {
                ObjectDestroyer(window.GetObjectsToDestroy());
                window.UnLoad();
                RegisterWindowAsUnloaded(window);
            }
            
            if (windowsToUnload.Contains(window)) {
                windowsToUnload.Remove(window);
                Debugger.LogVerbose("Window: " + window.WindowId + " removed from windows to unload queue.", LogColor.Yellow);
            }
        }
        else
            Debugger.LogWarning("Window: " + window.WindowId + " wasn't loaded. Skipping");
    }

    private void ObjectDestroyer(List<UnityEngine.Object> ObjectsToDestroy)
    {
        foreach (var obj in ObjectsToDestroy) {
            if (obj != null)
                Destroy(obj);
        }
    }
    /// <summary>
    /// Reload the given window. It's unload and the load again. Used when the window uses flag to reset if disappears.
    /// </summary>
    /// <param name="window"></param>
    internal void ReloadWindow(Window window) {
        if (preLoadManagement.Category != WindowCategory.None) {
            UnLoadWindow(window);
            LoadWindow(window);
            window.PostReload();
            Debugger.LogVerbose("Window: " + window.WindowId + " reloaded.", LogColor.Purple);
        }
    }

    /// <summary>
    /// Registers the widnow in the loaded windows data structures.
    /// </summary>
    /// <param name="window">Window to be registered.</param>
    private void RegisterWindowAsLoaded(Window window) {
        windowsLoaded.Add(window);
        windowsUnloaded.Remove(window);
    }

    /// <summary>
    /// Registers the widnow in the unloaded windows data structures.
    /// </summary>
    /// <param name="window">Window to be registered.</param>
    private void RegisterWindowAsUnloaded(Window window) {
        windowsUnloaded.Add(window);
        windowsLoaded.Remove(window);
    }

    /// <summary>
    /// Check the current memory strategy an add the windows to be loaded.
    /// </summary>
    private void CheckWindowsToLoad() {
        switch (preLoadManagement.Category) {
            case WindowCategory.None:
                break;
            case WindowCategory.Specific:
                LoadSpecificWindows();
                break;
            case WindowCategory.Connected:
                LoadAllConnectedWindows();
                break;
            case WindowCategory.All:
                LoadAllWindows();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        ExecutePreload();
    }

    /// <summary>
    /// Adds all the windows to the list to preload.
    /// </summary>
    private void LoadAllWindows() {
        foreach (var window in windows) AddWindowToLoadQueue(window);
    }

    /// <summary>
    /// Adds all the connected windows to the list to preload.
    /// </summary>
    private void LoadAllConnectedWindows() {
        foreach (var window in CurrentWindow.ConnectedWindows) AddWindowToLoadQueue(window);
    }

    /// <summary>
    /// Adds the specific windows to the list to preload.
    /// </summary>
    private void LoadSpecificWindows() {
        foreach (var windowId in CurrentWindow.SpecificPreload)
            if (windowId != WindowId.None)
                AddWindowToLoadQueue(GetWindow(windowId));
    }

    /// <summary>
    /// Check the current memory strategy an remove the windows from memory.
    /// </summary>
    private void CheckWindowsToKeepInMemory() {
        switch (unLoadManagement.Category) {
            case WindowCategory.None:
                UnloadAllWindows();
                break;
            case WindowCategory.Specific:
                UnLoadSpecificWindows();
                break;
            case WindowCategory.Connected:
                UnloadNotConnectedWindows();
                break;
            case WindowCategory.All:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        ExecutePostUnoad();
    }

    /// <summary>
    /// Removes all the windows from memory.
    /// </summary>
    private void UnloadAllWindows() {
        foreach (var window in windowsLoaded)
            if (!window.IsActive)
                AddWindowToUnloadQueue(window);
    }

    /// <summary>
    /// Removes the specific windows from memory.
    /// </summary>
    private void UnLoadSpecificWindows() {
        List<Window> windowsToKeep = new List<Window>();
        foreach (var windowId in CurrentWindow.SpecificPreload)
            if (windowId != WindowId.None)
                windowsToKeep.Add(GetWindow(windowId));

        foreach (var window in windowsLoaded)
            if (!window.IsActive && !windowsToKeep.Contains(window))
                AddWindowToUnloadQueue(window);
    }

    /// <summary>
    /// Removes all not connected windows from memory.
    /// </summary>
    private void UnloadNotConnectedWindows() {
        foreach (var window in windowsLoaded) {
            if (window is NavigationWindow && !window.IsActive &&
                !CurrentWindow.ConnectedWindows.Contains(window as NavigationWindow))
                AddWindowToUnloadQueue(window);

            if (window is PopupWindow && !window.IsActive) AddWindowToUnloadQueue(window);
        }
    }

    /// <summary>
    /// Adds the window to the queu to load.
    /// </summary>
    /// <param name="window">Window to be loaded.</param>
    private void AddWindowToLoadQueue(Window window) {
        if (!windowsToLoad.Contains(window) && !windowsLoaded.Contains(window))
            windowsToLoad.Add(window);
        else
            Debugger.LogVerbose("Window: " + window.WindowId + " was already on the load queue or loaded.");
    }

    /// <summary>
    /// Adds the window to the queu to unload.
    /// </summary>
    /// <param name="window">Window to be unloaded.</param>
    private void AddWindowToUnloadQueue(Window window) {
        if (!windowsToUnload.Contains(window) && windowsLoaded.Contains(window))
            windowsToUnload.Add(window);
        else
            Debugger.LogVerbose("Window: " + window.WindowId + " was already on the unload queue.");
    }

    /// <summary>
    /// Execute the preload strategy.
    /// </summary>
    private void ExecutePreload() {
        if (preLoadManagement.Delay == -1)
            for (var index = windowsToLoad.Count - 1; index >= 0; index--) LoadWindow(windowsToLoad[index]);
        else
            StartCoroutine(PreLoadDaemon());
    }

    /// <summary>
    /// Check the preload daemon state and it load the next window in the queue.
    /// </summary>
    private IEnumerator PreLoadDaemon() {
        if (preLoadDaemonRunning) yield break;
        
        preLoadDaemonRunning = true;
        while (preLoadDaemonRunning) {
            yield return new WaitForSeconds(preLoadManagement.Delay);
            if (windowsToLoad.Count > 0 && windowsToLoad[0] != null && IsReady)
                LoadWindow(windowsToLoad[0]);
            
            if(windowsToLoad.Count == 0)
                    preLoadDaemonRunning = false;
        }

        if (OnPreloadDaemonCicleFinish != null)
            OnPreloadDaemonCicleFinish();
    }

    /// <summary>
    /// Execute the post memory handling.
    /// </summary>
    private void ExecutePostUnoad() {
        if (preLoadManagement.Delay == -1)
            for (var index = windowsToUnload.Count - 1; index >= 0; index--) UnLoadWindow(windowsToUnload[index]);
        else
            StartCoroutine(PostUnLoadDaemon());
    }

    /// <summary>
    /// Check the post unload daemon state and unload the next window in the queue.
    /// </summary>
    /// <returns></returns>
    private IEnumerator PostUnLoadDaemon() {
        if (postUoadDaemonRunning) yield break;
        
        postUoadDaemonRunning = true;
        var hasUnloaded = false;
        while (postUoadDaemonRunning) {
            yield return new WaitForSeconds(unLoadManagement.Delay);
            if (windowsToUnload.Count > 0 && windowsToUnload[0] != null  && IsReady) {
                UnLoadWindow(windowsToUnload[0]);
                hasUnloaded = true;
            }

            if(windowsToUnload.Count == 0)
                postUoadDaemonRunning = false;
        }

        if (OnPostUnloadDaemonCicleFinish != null && hasUnloaded)
            OnPostUnloadDaemonCicleFinish();
    }

    /// <summary>
    /// Navigates to the window with the given id.
    /// </summary>
    /// <param name="windowId">Id for the desire window.</param>
    public void NavigateTo(WindowId windowId, WindowViewConfiguration configuration = null) {
        if (!Initialized) {
            Debugger.LogError("Window manager not in initialized. Please use Init() before navigating.");
            return;
        }

        Debugger.LogDebug("Navigate to: " + windowId);

        var window = GetWindow(windowId);

        if (window is PopupWindow popup) {
            if (!IsReady) // If not stable get the action to take
            {
                Debugger.LogInfo("Window manager not in stable condition. Taking action for popup.");
                PopupAction(popup, configuration);
                return;
            }

            if (CurrentPopup != null && CurrentPopup == popup) {
                Debugger.LogWarning("Window manager is already in popup: " + popup.WindowId + ". Skipping.");
                return;
            }


            SetPopup(popup, configuration);
        }

        if (window is NavigationWindow navigationWindow) {
            if (!IsReady) // If not stable the navigation is aborted
            {
                Debugger.LogInfo("Window manager not in stable condition. Aborting navigation.");
                return;
            }

            if (CurrentWindow == navigationWindow) {
                Debugger.LogWarning("Window manager is already in window: " + window.WindowId + ". Skipping.");
                return;
            }

            if (CurrentWindow.IsConnectedTo(navigationWindow)) {
                if (navigationWindow.ClearHistory)
                    SetWindow(windowId, HistoryAction.ClearByConfiguration);
                else
                    SetWindow(windowId, HistoryAction.Add);
            }
            else
            {
                Debugger.LogError(windowId + " is not connected to " + CurrentWindow.WindowId + ". Is your flow chart correct?");
            }
        }
    }
    
    public void Reconfigure(WindowId windowId, WindowViewConfiguration configuration) {
        if (!Initialized) {
            Debugger.LogError("Window manager not in initialized. Please use Init() before navigating.");
            return;
        }
        
        if (CurrentPopup != null ) {
            if (CurrentPopup.WindowId == windowId) {
                CurrentPopup.ReconfigureView(configuration);
                Debugger.LogInfo("Reconfiguring popup: " + windowId);
            }
            else
                Debugger.LogWarning("The current popup is: " + CurrentPopup.WindowId +" and not "+windowId + " Skipping.");
        }
        else {
            if (CurrentWindow.WindowId == windowId) {
                CurrentWindow.ReconfigureView(configuration);
                Debugger.LogInfo("Reconfiguring window: " + windowId);
            }
            else
                Debugger.LogWarning("The current window is: " + CurrentWindow.WindowId +" and not "+windowId + " Skipping.");
        }
    }

    /// <summary>
    /// Navigates back to the appropiate window.
    /// </summary>
    public void Back(bool force = false) {
        if (!Initialized) {
            Debugger.LogError("Window manager not in initialized. Please use Init() before navigating.");
            return;
        }

        if (!IsReady) {
            Debugger.LogInfo("Window manager not in stable condition. Aborting back.");
            return;
        }

        Debugger.LogDebug("Back");
        if (PopupStack.Count > 0) {
            PopupBack(force);
            return;
        }

        BackNavigation();
    }

    /// <summary>
    /// Navigation back for popups
    /// </summary>
    private void PopupBack(bool force = false) {
        if (PopupStack.Count > 0) {
            if(force)
            {
                Debugger.LogInfo("Force closing popup: " + CurrentPopup.WindowId);
                ClosePopup(CurrentPopup);
            }else if (CurrentPopup.CanBeDismissed)
            {
                ClosePopup(CurrentPopup);
            }
            else
            {
                Debugger.LogInfo("Current popup can't be dismissed");
                BackEvent(BackResult.PopupCantBeDissmissed, WindowId.None, CurrentPopup.WindowId);
            }
        }
        else
        {
            Debugger.LogWarning("There are no popup in stack, nothing to close. Skipping.");
        }
    }

    private void ClosePopup(PopupWindow popupWindow)     {
        var popupCurrentId = CurrentPopup.WindowId;
        if (RemoveFromPopupStack(popupWindow)){
            popupWindow.Hide(false, null);
        }

        if (CurrentPopup != null)
            BackEvent(BackResult.PopupBack, popupCurrentId, CurrentPopup.WindowId);
        else
            BackEvent(BackResult.PopupBack, popupCurrentId, CurrentWindow.WindowId);
    }

    /// <summary>
    /// Navigation back for non popups
    /// </summary>
    private void BackNavigation() {
        var backWindows = CurrentWindow.GetInmediateBackWindows();

        if (CurrentWindow.CantGoBack) {
            Debugger.LogInfo("Current has blocked back action, can't go back.");
            BackEvent(BackResult.NavigationCantGoBack, WindowId.None, CurrentWindow.WindowId);
            return;
        }

        if (backWindows == null || backWindows.Count == 0) {
            Debugger.LogInfo("No Window to go back");
            if (OnBack != null) OnBack(BackResult.NavigationCantGoBack, WindowId.None, CurrentWindow.WindowId);
            return;
        }

        var windowsInHistory = WindowHistory.Intersect(CurrentWindow.GetBackWindowsId()).ToList();

        if (windowsInHistory.Count == 0) {
            Debugger.LogDebug("Going back using flow chart to a windowId not in HistoryAction");
            var closerBackWindow = CurrentWindow.GetBackWindowsId()[0];
            BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, closerBackWindow);
            SetWindow(closerBackWindow, HistoryAction.ClearAndAdd);
            return;
        }

        if (windowsInHistory[0] == WindowHistory[1]) {
            Debugger.LogDebug("Going back to last windowId in HistoryAction");
            WindowHistory.RemoveAt(0);
            BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, WindowHistory[0]);
            SetWindow(WindowHistory[0], HistoryAction.NoAdd);
        }
        else {
            Debugger.LogDebug("Going back using last match in history, jumping in HistoryAction");
            var closerBackWindowInHistory = CurrentWindow.GetBackWindowByHistory(GetWindowHistory());
            BackEvent(BackResult.NavigationBack, CurrentWindow.WindowId, closerBackWindowInHistory);
            SetWindow(closerBackWindowInHistory, HistoryAction.Trim);
        }
    }

    /// <summary>
    /// Sets the window
    /// </summary>
    /// <param name="windowId">window to set</param>
    /// <param name="historyAction">history action</param>
    private void SetWindow(WindowId windowId, HistoryAction historyAction) {
        var newWindow = GetWindow(windowId) as NavigationWindow;

        if (newWindow == null) {
            Debugger.LogError("Window " + windowId + " is not a navigation window. Please check the flow chart.");
            return;
        }

        var forwardContext = false;
        switch (historyAction) {
            case HistoryAction.Add:
                AddToHistory(windowId);
                forwardContext = true;
                break;
            case HistoryAction.ClearAndAdd:
                WindowHistory.Clear();
                WindowHistory.Add(windowId);
                break;
            case HistoryAction.Trim:
                var lastIndex = WindowHistory.FindLastIndex(wid => wid == windowId);
                WindowHistory.RemoveRange(0, lastIndex);
                break;
            case HistoryAction.ClearByConfiguration:
                Debugger.LogInfo("Cleaning history by " + windowId + " window configuration");
                WindowHistory.Clear();
                WindowHistory.Add(windowId);
                forwardContext = true;
                break;
        }

        Window oldWindow = null;
            
        if (CurrentWindow != null) {
            CurrentWindow.Hide(forwardContext, newWindow);
            oldWindow = CurrentWindow;
        }

        CurrentWindow = newWindow;

        ShowWindow(newWindow, forwardContext, oldWindow);
    }

    /// <summary>
    /// Sets a popup in the window.
    /// </summary>
    /// <param name="popup">Popup to set.</param>
    private void SetPopup(PopupWindow popup, WindowViewConfiguration configuration = null) {
        if (popup.CanBeShownInWindow(CurrentWindow.WindowId)) {
            if (popup != CurrentPopup) {
                
                SetWindowVisibility(true);
                AddToPopupStack(popup);
                CurrentPopup = popup;
                isProcessingPopup = true;
                StartCoroutine(ShowPopup(popup, configuration));
            }
            else {
                Debugger.LogInfo("The popup: " + popup.WindowId + " is already shown.");
            }
        }
        else {
            PopupAction(popup, configuration);
        }
    }
    
    private void PopupAction(PopupWindow popup, WindowViewConfiguration configuration) {
        switch (popup.NavigationAction) {
            case NavigationAction.Discard:
                Debugger.LogInfo("Popup: " + popup.WindowId + " can't be shown in " + CurrentWindow.WindowId +
                                 " discarding.");
                break;
            case NavigationAction.Enqueue:
                EnqueuePopup(popup, configuration);
                break;
        }
    }

    /// <summary>
    /// Adds a popup to the popup queue.
    /// </summary>
    /// <param name="popup">Popup to be added.</param>
    private void EnqueuePopup(PopupWindow popup, WindowViewConfiguration configuration) {
        Debugger.LogInfo("Popup: " + popup.WindowId + " can't be shown in " + CurrentWindow.WindowId + " enqueuing.");
        if (PopupQueue.Any(windowAndConfiguration => windowAndConfiguration.Popup == popup))
            Debugger.LogInfo("Popup: " + popup.WindowId + " already in queue.");
        else
            PopupQueue.Add(new PopupAndConfiguration(popup, configuration));
        
        PopupQueue = PopupQueue.OrderByDescending(p => p.Popup.Priority).ToList();
    }

    /// <summary>
    /// Adds a windowId to the history.
    /// </summary>
    /// <param name="windowId">WindowId to be added.</param>
    private void AddToHistory(WindowId windowId) {
        if (WindowHistory.Count == 0)
            WindowHistory.Add(windowId);
        else if (WindowHistory[0] != windowId) WindowHistory.Insert(0, windowId);
    }

    /// <summary>
    /// Adds a popup to the stack.
    /// </summary>
    /// <param name="popup">Popup to be added.</param>
    private void AddToPopupStack(PopupWindow popup) {
        PopupStack.Insert(0, popup);
    }

    /// <summary>
    /// Removes a popup from the stack.
    /// </summary>
    /// <param name="popup">Popup to be removed.</param>
    private bool RemoveFromPopupStack(PopupWindow popup) {
        if (PopupStack.Contains(popup)) {
            PopupStack.Remove(popup);
            CurrentPopup = PopupStack.Count != 0 ? PopupStack[0] : null;
            SetWindowVisibility(false);
            return true;
        }

        Debugger.LogError("Popup: " + popup + " not found in popup stack.");
        return false;
    }

    /// <summary>
    /// Checks and shows a popup in the queue.
    /// </summary>
    private void CheckPopupQueue() {
        Debugger.LogInfo("Checking Popup Queue.");
        foreach (var popupWindow in PopupQueue) {
            if (popupWindow.Popup.CanBeShownInWindow(CurrentWindow.WindowId)) {
                PopupQueue.Remove(popupWindow);
                SetPopup(popupWindow.Popup, popupWindow.Configuration);
                return;
            }
        }
    }

    /// <summary>
    /// Shows a window.
    /// </summary>
    /// <param name="window">Window to show.</param>
    /// <param name="forwardContext">Navigation direction context.</param>
    private void ShowWindow(Window window, bool forwardContext, Window referenceWindow, WindowViewConfiguration configuration = null) {
        if (!windowsLoaded.Contains(window)) {
            Debugger.LogInfo(
                "Window: " + window.WindowId + "It's not currently loaded, it will be loaded by demand.");
            LoadWindow(window);
        }

        if (windowsToUnload.Contains(window)) {
            Debugger.LogDebug("Window: " + window.WindowId + " will be used, removing from windows to unload.");
            windowsToUnload.Remove(window);
        }

        SubscribeToWindowEvents(window);
        window.Show(forwardContext, referenceWindow, configuration);
    }

    /// <summary>
    /// Coroutine to show a popup. This method handles the popup effect.
    /// </summary>
    /// <param name="popup">Popup to show.</param>
    private IEnumerator ShowPopup(PopupWindow popup, WindowViewConfiguration configuration = null) {
        if (popup.EffectPath != null) {
            Debugger.LogDebug(popup.WindowId + " has background effect.");
            yield return StartCoroutine(TakeScreenToTexture(popup));
        }
        
        isProcessingPopup = false;
        ShowWindow(popup, true, null, configuration);
    }

    /// <summary>
    /// Subscribes to window events.
    /// </summary>
    /// <param name="window">Window subscribe to events.</param>
    private void SubscribeToWindowEvents(Window window) {
        Debugger.LogVerbose("Subscribing  to: " + window.WindowId);

        window.OnPreShowWindowManager += OnPreShow;
        window.OnPreHideWindowManager += OnPreHide;
        window.OnAnimationStartWindowManager += WindowAnimationStart;
        window.OnAnimationEndWindowManager += WindowAnimationEnd;
        window.OnShowWindowManager += WindowShown;
        window.OnHideWindowManager += WindowHidden;
        window.OnVisibilityChangedWindowManager += WindowVisibilityChanged;

        window.OnPreShowExternal += OnPreShowExternal;
        window.OnPreHideExternal += OnPreHideExternal;
        window.OnAnimationStartExternal += WindowAnimationStartExternal;
        window.OnAnimationEndExternal += WindowAnimationEndExternal;
        window.OnShowExternal += WindowShownExternal;
        window.OnHideExternal += WindowHiddenExternal;
        window.OnVisibilityChangedExternal += WindowVisibilityChangedExternal;
    }

    /// <summary>
    /// Unsubscribes to window events.
    /// </summary>
    /// <param name="window">Window to unsubscribe events.</param>
    private void UnsubscribeToWindowsEvents(Window window) {
        Debugger.LogVerbose("Unsubscribing  to: " + window.WindowId);

        window.OnPreShowWindowManager -= OnPreShow;
        window.OnPreHideWindowManager -= OnPreHide;
        window.OnAnimationStartWindowManager -= WindowAnimationStart;
        window.OnAnimationEndWindowManager -= WindowAnimationEnd;
        window.OnShowWindowManager -= WindowShown;
        window.OnHideWindowManager -= WindowHidden;
        window.OnVisibilityChangedWindowManager -= WindowVisibilityChanged;

        window.OnPreShowExternal -= OnPreShowExternal;
        window.OnPreHideExternal -= OnPreHideExternal;
        window.OnAnimationStartExternal -= WindowAnimationStartExternal;
        window.OnAnimationEndExternal -= WindowAnimationEndExternal;
        window.OnShowExternal -= WindowShownExternal;
        window.OnHideExternal -= WindowHiddenExternal;
        window.OnVisibilityChangedExternal -= WindowVisibilityChangedExternal;
    }

    /// <summary>
    /// Event triggered at start of the show process.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="forward">Direction of navigation.</param>
    private void OnPreShow(Window window, bool forward) {
        Debugger.LogDebug("Window: " + window.WindowId + " OnEnter, forward context: " + forward);
    }

    /// <summary>
    ///     Event triggered at start of the hide process.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="forward">Direction of navigation.</param>
    private void OnPreHide(Window window, bool forward) {
        Debugger.LogDebug("Window: " + window.WindowId + " OnExit, forward context: " + forward);
    }

    /// <summary>
    /// Event triggered when an animation starts.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="animation">Animation which started.</param>
    private void WindowAnimationStart(Window window, GUIAnimationContext animation) {
        Debugger.LogDebug(window.WindowId + " started animation " + animation);
        AddWindowInAnimation(window);
    }

    /// <summary>
    /// Event triggered when an animation ends.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="animation">Animation to end.</param>
    private void WindowAnimationEnd(Window window, GUIAnimationContext animation) {
        Debugger.LogDebug(window.WindowId + " finished animation " + animation);
        RemoveWindowInAnimation(window);
    }

    /// <summary>
    /// Event triggered when window shows.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    private void WindowShown(Window window) {
        window.OnShowWindowManager -= WindowShown;
        Debugger.LogDebug("Window showed: " + window.WindowId);
        CheckWindowsToKeepInMemory();
        CheckWindowsToLoad();
        if(window.GetType() == typeof(NavigationWindow))
            CheckPopupQueue();
    }

    /// <summary>
    /// Event triggered when window hides.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    private void WindowHidden(Window window) {
        window.OnHideWindowManager -= WindowHidden;
        Debugger.LogDebug("Window hided: " + window.WindowId);
        if (window.GetType() == typeof(PopupWindow)) {
            UnLoadWindow(window);
            CheckPopupQueue();
        }
        else if (window.ResetAtHide) {
            ReloadWindow(window);
            window.PostReload();
        }
    }

    /// <summary>
    /// Event triggered when the visibility of the window manager is changed.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="visibility">Visibility state.</param>
    private void WindowVisibilityChanged(Window window, Window.WindowVisibility visibility) {
        Debugger.LogDebug("Window visibility changed: " + window.WindowId + " " + visibility);
    }

    /// <summary>
    /// Event for back navigation.
    /// </summary>
    /// <param name="result"></param>
    private void BackEvent(BackResult result, WindowId lastWindow, WindowId currentWindow) {
        Debugger.LogVerbose("Back result: " + result + " Last window: " + lastWindow + " Current Window: " +
                            currentWindow, LogColor.Cyan);
        if (OnBack != null)
            OnBack(result, lastWindow, currentWindow);
    }

    /// <summary>
    /// Event for pre show an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="forward">Forward context.</param>
    private void OnPreShowExternal(Window window, bool forward) {
        if (OnWindowPreShow != null) OnWindowPreShow(window, forward);
    }

    /// <summary>
    /// Event for pre hide an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="forward">Forward context.</param>
    private void OnPreHideExternal(Window window, bool forward) {
        if (OnWindowPreHide != null) OnWindowPreHide(window, forward);
    }

    /// <summary>
    /// Event for animation start an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="guiAnimationContext">Animation which started.</param>
    private void WindowAnimationStartExternal(Window window, GUIAnimationContext guiAnimationContext) {
        if (OnWindowAnimationStart != null) OnWindowAnimationStart(window, guiAnimationContext);
    }

    /// <summary>
    /// Event for animation end an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="guiAnimationContext">Animation which ended.</param>
    private void WindowAnimationEndExternal(Window window, GUIAnimationContext guiAnimationContext) {
        if (OnWindowAnimationEnd != null) OnWindowAnimationEnd(window, guiAnimationContext);
    }

    /// <summary>
    /// Event for window shown for an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    private void WindowShownExternal(Window window) {
        if (OnWindowShown != null) OnWindowShown(window);
    }

    /// <summary>
    /// Event for window hidden for an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    private void WindowHiddenExternal(Window window) {
        if (OnWindowHidden != null) OnWindowHidden(window);

        UnsubscribeToWindowsEvents(window);
    }

    /// <summary>
    /// Event for visibility change for an external element.
    /// </summary>
    /// <param name="window">Window from which the event was triggered.</param>
    /// <param name="visibility">Visibility state.</param>
    private void WindowVisibilityChangedExternal(Window window, Window.WindowVisibility visibility) {
        if (OnVisibilityChanged != null) OnVisibilityChanged(window, visibility);
    }

    /// <summary>
    /// Sets the visibility of the window manager in a window or popup.
    /// </summary>
    /// <param name="addingPopup">Flag to check whether we are adding or hiding a popup.</param>
    private void SetWindowVisibility(bool addingPopup) {
        var visibility = addingPopup ? Window.WindowVisibility.Popup : Window.WindowVisibility.Window;

        if (CurrentPopup != null)
            CurrentPopup.SetVisibility(visibility);
        else
            CurrentWindow.SetVisibility(visibility);
    }

    /// <summary>
    /// Adds a window to the animating window structure.
    /// </summary>
    /// <param name="window">Window to be added.</param>
    private void AddWindowInAnimation(Window window) {
        if (!windowsInAnimation.Contains(window)) {
            Debugger.LogDebug("Adding window in animation: " + window);
            windowsInAnimation.Add(window);
        }
        else
        {
            Debugger.LogDebug("Window " + window + " was already in the animation window list");
        }

        CheckAnimationState();
    }

    /// <summary>
    /// Removes a window from the animating window structure.
    /// </summary>
    /// <param name="window">Window to be removed.</param>
    private void RemoveWindowInAnimation(Window window) {
        if (windowsInAnimation.Contains(window)) {
            Debugger.LogDebug("Removing window in animation: " + window);
            windowsInAnimation.Remove(window);
        }
        else
        {
            Debugger.LogDebug("Window " + window + " wasn't in animation window list");
        }

        CheckAnimationState();
    }

    /// <summary>
    /// Checks the animation state and updates the IsAnimating flag.
    /// </summary>
    private void CheckAnimationState() {
        foreach (var window in windowsInAnimation)
            if (window.CurrentAnimation != GUIAnimationContext.Loop) {
                IsAnimating = true;
                return;
            }

        IsAnimating = false;
    }

    /// <summary>
    /// Gets the window history from windowId to NavigationWindow
    /// </summary>
    /// <returns>List of history in a NavigationWindow format.</returns>
    private List<NavigationWindow> GetWindowHistory() {
        return WindowHistory.Select(windowId => GetWindow(windowId) as NavigationWindow).ToList();
    }

    /// <summary>
    /// Seeks and returns a window.
    /// </summary>
    /// <param name="windowToFind">WindowId of the window to find.</param>
    /// <returns>Requested window.</returns>
    private Window GetWindow(WindowId windowToFind) {
        var window = windows.Find(x => x.WindowId == windowToFind);

        if (window != null)
            return window;

        Debugger.LogError("Window not found in windowId list. Did you added it to the flow chart?");
        return null;
    }

    /// <summary>
    /// Saves the screen to a texture.
    /// </summary>
    /// <param name="popup">Popup to get the effect.</param>
    private IEnumerator TakeScreenToTexture(PopupWindow popup) {
        if (string.IsNullOrEmpty(popup.EffectPath))
            yield break;

        Debugger.LogInfo("Taking screenshot");
        var effectInstance = Instantiate(Resources.Load(popup.EffectPath)) as GameObject;
        var effectCamera = effectInstance.GetComponent<Camera>();

        effectCamera.orthographic = true;
        ConfigureCanvasScreenShoot(effectCamera);
        yield return new WaitForEndOfFrame();

        popup.SetRenderedEffect(ScreenToTexture(effectCamera));
        ConfigureCanvasDefault();

        Destroy(effectInstance);
    }

    private void ConfigureCanvasDefault() {
        Canvas.renderMode = RenderMode.ScreenSpaceCamera;
        Canvas.worldCamera = Camera.main;
        Canvas.planeDistance = 1;
    }

    private void ConfigureCanvasScreenShoot(Camera effectCamera) {
        effectCamera.orthographicSize = Camera.main.orthographicSize;
        effectCamera.transform.position = Camera.main.transform.position;
        Canvas.renderMode = RenderMode.ScreenSpaceCamera;
        Canvas.worldCamera = effectCamera;
    }

    /// <summary>
    /// Gets a 2d texture from a camera.
    /// </summary>
    /// <param name="camera">Camera to be rendered.</param>
    /// <returns>Texture2D of the camera.</returns>
    private Texture2D ScreenToTexture(Camera camera) {
        var width = Screen.width / effectDownsampleFactor;
        var height = Screen.height / effectDownsampleFactor;
        var result = new Texture2D(width, height, TextureFormat.RGB24, false);
        var renderTexture = new RenderTexture(width, height, 16);

        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture.active = renderTexture;
        result.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        result.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        DestroyImmediate(renderTexture);

        return result;
    }
}
