/*
 * A cloud save popup that switches between login, permission and settings panels. Before showing,
 * it caches its view configurator. Each time it comes to the foreground, it picks the panel from
 * the Playfab login state and the stored CloudSavePermission. Granting or denying stores the
 * choice and goes back. After a grant, hiding the popup opens the loading popup with remote
 * loading on.
 */
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using System.Collections.Generic;
using DebugTools;

public class CloudSavePopup : WindowLogic
{
    /// <summary>
    /// Set only by PermissionGranted and never cleared here. WindowHidden reads it to start the
    /// sync.
    /// </summary>
    private bool                          sync;
    private CloudSavePopupViewConfigurator configurator;

    public void ConnectToFacebook()
    {
        Singleton<SingletonAnalyticsManager>.Instance.GoogleAnalyticsSendFacebookCloudInteractionEvent();

        // The second parameter, false, tells CloudLoadingPopup to skip the save and go straight to
        // login.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.CloudLoadingPopup, new WindowViewConfiguration(
            WindowContext.CloudLogin, new List<object> {Localization.Get("FACEBOOKLOGIN"), false}));
    }

    public void PermissionGranted()
    {
        sync = true;
        Singleton<SingletonAnalyticsManager>.Instance.DesignCloudSavePermission(true);
        close(true);
    }

    public void PermissionDenied()
    {
        Singleton<SingletonAnalyticsManager>.Instance.DesignCloudSavePermission(false);
        close(false);
    }

    protected override void WindowOnForeground(Window window)
    {
        Debugger.LogInfo($"[CloudSavePopup] - WindowOnForeground: Current Context: {configurator.Configuration.Context}");
        if(!Singleton<GameApp>.Instance.GetAddon<ILoginAddon>("Playfab").IsLogged)
        {
            // Login is checked first, so a user who is not logged in sees the login panel even if
            // permission was granted.
            configurator.Configuration.Context = WindowContext.CloudLogin;
        }
        else if(!Singleton<Blackboard>.Instance.config.CloudSavePermission)
        {
            configurator.Configuration.Context = WindowContext.CloudPermission;
        }
        else
        {
            configurator.Configuration.Context = WindowContext.CloudSettings;
        }
        Debugger.LogInfo($"[CloudSavePopup] - WindowOnForeground: New Context: {configurator.Configuration.Context}");
        configurator.SetGUI();
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        configurator = window.WindowViewConfigurator as CloudSavePopupViewConfigurator;
    }

    protected override void WindowHidden(Window window)
    {
        if(sync)
        {
            // Passing true makes CloudLoadingPopup save first, then log in and load.
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.CloudLoadingPopup, new WindowViewConfiguration(
                WindowContext.CloudLogin, new List<object> {Localization.Get("FACEBOOKLOGIN"), true}));
        }
    }

    private void close(bool cloudSavePermission)
    {
        // Stores the choice in the Blackboard config, where the foreground check and
        // CloudLoadingPopup.RequestLoad read it.
        Singleton<Blackboard>.Instance.config.CloudSavePermission = cloudSavePermission;
        Singleton<WindowManager>.Instance.Back(false);
    }
}
