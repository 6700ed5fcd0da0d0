/*
 * Runs a cloud sync behind a loading popup. When the popup is shown, it subscribes to the game's
 * save and load results. If the view asked for a remote load, it first requests a save and
 * continues into Login once the save result arrives. Otherwise it goes to Login at once. Login
 * loads right away when the Playfab addon is logged in. If not, it starts a Facebook login and
 * waits on both addons' login events. An empty user id closes the popup with an error, and a
 * Playfab success requests the load.
 */
using ElmeNex.Core.Addons;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using System.Collections.Generic;

public class CloudLoadingPopup : WindowLogic
{
    /// <summary>
    /// Set by either login handler when the user id is empty. WindowHidden reads it to open the
    /// error popup after this one has gone.
    /// </summary>
    private bool CloseWithErrors = false;

    public void ClosePopup()
    {
        Singleton<WindowManager>.Instance.Back(true);
    }

    protected override void WindowShown(Window window)
    {
        Singleton<GameApp>.Instance.OnGameSavedEvent.AddListener(GameSaved);
        Singleton<GameApp>.Instance.OnGameLoadedEvent.AddListener(GameLoaded);

        // Casts the window's configurator to CloudLoadingPopupViewConfigurator. LoadRemote comes
        // from its second parameter.
        if((window.WindowViewConfigurator as CloudLoadingPopupViewConfigurator).LoadRemote)
        {
            Singleton<GameApp>.Instance.RequestSaveGame(
                new Dictionary<string, object>{{"ActivateSerializerA", true}, {"ActivateSerializerB", false}}
            );
        }
        else
        {   
            Login();
        }
    }

    protected override void WindowHidden(Window window)
    {
        if (CloseWithErrors)
        {
            Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(
                new List<object> {Localization.Get("VIDEO_ERROR_OCURRED"), Localization.Get("OK")}));
        }

        Singleton<GameApp>.Instance.OnGameSavedEvent.RemoveListener(GameSaved);
        Singleton<GameApp>.Instance.OnGameLoadedEvent.RemoveListener(GameLoaded);
        (Singleton<GameApp>.Instance.GetAddon<ILoginAddon>("Facebook") as LoginAddon).OnLoginEvent.RemoveListener(OnLoginInFacebook);
        (Singleton<GameApp>.Instance.GetAddon<ILoginAddon>("Playfab") as LoginAddon).OnLoginEvent.RemoveListener(OnLoginInPlayfab);
    }

    private void Login()
    {
        GameApp gameApp = Singleton<GameApp>.Instance;
        var     login   = gameApp.GetAddon<ILoginAddon>("Playfab") as LoginAddon;
        if(login.IsLogged)
        {
            RequestLoad();
        }
        else
        {
            login = gameApp.GetAddon<ILoginAddon>("Facebook") as LoginAddon;
            // The Facebook listener only reacts to failure. On success the flow continues through
            // the Playfab login event, which requests the load.
            login.RequestLogin(login.BuildLoginData());
            login.OnLoginEvent.AddListener(OnLoginInFacebook);
            login = gameApp.GetAddon<ILoginAddon>("Playfab") as LoginAddon;
            login.OnLoginEvent.AddListener(OnLoginInPlayfab);
        }
    }

    private void GameSaved(bool saved)
    {
        // Unsubscribes itself, so a later save result does not start Login a second time.
        Singleton<GameApp>.Instance.OnGameSavedEvent.RemoveListener(GameSaved);

        Login();
    }

    private void GameLoaded(bool loaded)
    {
        Singleton<GameApp>.Instance.OnGameLoadedEvent.RemoveListener(GameLoaded);

        // Any load result closes the popup, whether it succeeded or not.
        Close();
    }

    private void RequestLoad()
    {
        // Without cloud save permission, the popup closes without loading.
        if(Singleton<Blackboard>.Instance.config.CloudSavePermission)
        {
            Singleton<GameApp>.Instance.RequestLoadGame(
                new Dictionary<string, object>{{"ActivateSerializerA", true}, {"ActivateSerializerB", true}});
        }
        else
        {
            Close();
        }
    }

    private void OnLoginInFacebook(LoginAddon.OnLoginData data)
    {
        // Ignores login events whose PlatformName is not Facebook.
        if(data.PlatformName != "Facebook")
            return;

        if(string.IsNullOrEmpty(data.UserId))
        {
            CloseWithErrors = true;

            Close();
        }
    }

    private void OnLoginInPlayfab(LoginAddon.OnLoginData data)
    {
        if(data.PlatformName != "Playfab")
            return;

        if(string.IsNullOrEmpty(data.UserId))
        {
            CloseWithErrors = true;

            Close();
        }
        else
        {
            // Reaching here means Playfab returned a user id, so the login counts as successful
            // before the load is requested.
            Singleton<SingletonAnalyticsManager>.Instance.DesignCloudFacebookPermission(true);
            RequestLoad();
        }
    }

    private void Close()
    {
        // Goes back only while this popup is the current one, so a second Close from a late event
        // does not pop some other window.
        if(Singleton<WindowManager>.Instance.CurrentPopup != null &&
           Singleton<WindowManager>.Instance.CurrentPopup.WindowId == WindowId.CloudLoadingPopup)
        {
            Singleton<WindowManager>.Instance.Back(true);
        }
    }
}
