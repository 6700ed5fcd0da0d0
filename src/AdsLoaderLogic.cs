/*
 * Drives the startup loading window. A progress bar fills while the app reports a new or loaded
 * game; the code then either sets up and starts a tutorial match or shows a splash interstitial
 * before loading the menu scene. GameApp events start StartupLogic, which waits for remote config
 * and an empty popup stack, then branches to LoadTutorialMatch or CheckToShowAds. The ads path
 * subscribes to AdsManager callbacks that end in GoToMainDelayed or GoToMain. WindowPreHide
 * removes those subscriptions under the same MustShowAds test used to add them. The tutorial path
 * preloads the match scene, which may only activate once WindowHidden runs.
 */
using System.Collections;
using System.Collections.Generic;
using DebugTools;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdsLoaderLogic : WindowLogic
{
    //SERVER
    public string serverURL;
    //VIEW
    [SerializeField]
    private AdsLoaderViewConfigurator configurator;

    private float interstitialSecurityTimeout = 0f;
    private IEnumerator SecurityCoroutine;
    private bool isCounting = false;

    private ElmeNex.Core.App.GameApp app;

    /// <summary>
    /// Progress bar fractions and times. The bar tweens from 0 to loadFrameworkPercentage on show.
    /// It then goes to adsManagerInitPercentage over adsManagerInitTimeout seconds while an
    /// interstitial caches. It fills to 1 over fillBarTimeWhenNoAds when the ads step is skipped or
    /// fails.
    /// </summary>
    private float loadFrameworkPercentage = 0.5f;
    private float adsManagerInitTimeout = 5f;
    private float adsManagerInitPercentage = 0.7f;
    private float fillBarTimeWhenNoAds = 0.3f;

    private AdsLoaderViewConfigurator adsLoaderViewConfigurator;

    /// <summary>
    /// Pending load of the tutorial match scene, held with activation off until WindowHidden
    /// releases it.
    /// </summary>
    private AsyncOperation async;

    /// <summary>
    /// Set on the first StartupLogic run and not cleared in this class, so later app events do not
    /// start the startup sequence again.
    /// </summary>
    private bool WaitingForTheSlotToBeReady = false;

    // Initialization
    protected override void WindowPreShow(Window window, bool forward)
    {
        // Takes the configurator from the window manager's current window rather than the
        // serialized field, so this window must already be current during pre-show.
        adsLoaderViewConfigurator = WindowManager.Instance.CurrentWindow.WindowViewConfigurator as AdsLoaderViewConfigurator;
        // A slow 10 second tween from 0 to 0.5 keeps the bar moving while the app loads; later
        // steps kill it and set the bar directly.
        adsLoaderViewConfigurator.SetProgressBarAndStartTween(0f, loadFrameworkPercentage, 10f);

        if (GameApp.IsInstanceValid)
        {
            app = GameApp.Instance;
            // A new game and a loaded game both start StartupLogic; the app-ready handler does
            // nothing.
            app.OnAppReadyEvent.AddListener(OnAppReady);
            app.OnGameLoadedEvent.AddListener(OnLoadReady);
            app.OnGameNewEvent.AddListener(OnNew);
        }
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        app.OnAppReadyEvent.RemoveListener(OnAppReady);
        app.OnGameLoadedEvent.RemoveListener(OnLoadReady);
        app.OnGameNewEvent.RemoveListener(OnNew);

        // Ads callbacks are added in CheckToShowAds only when MustShowAds is true, so removal uses
        // the same test.
        if (Blackboard.Instance.MustShowAds())
        {
            AdsManager.Instance.CacheSucceeded -= AdsManagerCacheSucceeded;
            AdsManager.Instance.CachedFailed -= AdsManagerCacheFailed;
            AdsManager.Instance.OnShown -= AdsManagerInterstitialShown;
            AdsManager.Instance.OnDismissed -= AdsManagerInterstitialDismissed;
            AdsManager.Instance.OnLeftApp -= AdsManagerInterstitialLeftApp;
        }
    }

    protected override void WindowHidden(Window window)
    {
        //If the window was completely hidden, allow scene activation
        if(async != null)
        {
            // This lets the preloaded match scene, held at 0.9 progress, finish loading and
            // replace the current scene.
            async.allowSceneActivation = true;
        }
    }

    // Callbacks
    private void AdsManagerCacheSucceeded()
    {
        // Each ads callback checks that the ads loader is still the current window, so callbacks
        // arriving after navigation away do nothing.
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.AdsLoader)
        {
            AdsManager.Instance.ShowCachedInterstitial("adUnitSplash");

            // ShowPlayButton only stops the running bar tween, freezing the bar where it is while
            // the interstitial shows.
            adsLoaderViewConfigurator.ShowPlayButton();
        }
    }

    //If the cache has failed, less middle progress percentage with regular tween-in instead of filling it at once
    private void AdsManagerCacheFailed(float time)
    {
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.AdsLoader)
        {
            // Fills the bar to full over 0.3 seconds, then loads the menu scene.
            StartCoroutine(GoToMainDelayed(fillBarTimeWhenNoAds));
        }
    }

    private void AdsManagerInterstitialShown()
    {
    }
    private void AdsManagerInterstitialDismissed()
    {
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.AdsLoader)
        {
            // After the interstitial is closed, the bar fills in 0.1 seconds before the menu
            // loads.
            StartCoroutine(GoToMainDelayed(0.1f));
        }
    }

    private void AdsManagerInterstitialLeftApp()
    {
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.AdsLoader)
        {
            // Leaving the app from the ad skips the bar fill and loads the menu at once.
            GoToMain();
        }
    }

    // Startup of coroutines
    private IEnumerator StartupLogic()
    {
        // Avoid overlapping the coroutine
        if(WaitingForTheSlotToBeReady)
        {
            yield break;
        }

        WaitingForTheSlotToBeReady = true;

        // Wait for the slot to be ready

        DebugTools.Debugger.LogInfo("Waiting for the remote config to be ready at: " + Time.realtimeSinceStartup);
        // Both waits poll every frame; if remote config never updates or a popup stays open, the
        // sequence stays here.
        yield return new WaitUntil(() => { return Blackboard.Instance.RemoteConfigUpToDate; });

        DebugTools.Debugger.LogInfo("The remote config is ready at " + Time.realtimeSinceStartup);
        DebugTools.Debugger.LogInfo("Waiting for the user discards the startup popup at: " + Time.realtimeSinceStartup);

        // Wait until the popup is discarded
        yield return new WaitUntil(() => { return WindowManager.Instance.PopupStack.Count == 0; });

        DebugTools.Debugger.LogInfo("Startup popup discarded at " + Time.realtimeSinceStartup);

        //Initialization for the continue button
        if (!SingletonVideoAdsManager.Instance.Initialized)
        {
            SingletonVideoAdsManager.Instance.Init(false);
        }

        // retrocompatibility
        if(Blackboard.Instance.slot.MatchesPlayed > 0 && !Blackboard.Instance.slot.TutorialCompleted)
        {
            // A slot that has already played matches counts as past the tutorial, so it skips the
            // tutorial match even when TutorialEnabled is on.
            Blackboard.Instance.slot.TutorialCompleted = true;
        }

        // From version 0.5.2 onwards, load tutorial match first if it is enabled in server config
        if(Blackboard.Instance.config.serverDataSave.TutorialEnabled && !Blackboard.Instance.slot.TutorialCompleted)
        {
            // The tutorial runs only when the server config enables it and the slot has not
            // completed it; otherwise the ads check runs.
            StartCoroutine(LoadTutorialMatch());
        }
        else // Continue with ads
		{
            StartCoroutine(CheckToShowAds());
		}

    }

    IEnumerator LoadTutorialMatch()
    {
        // Wait until all the startup operations are completed
        yield return new WaitUntil(() => { return Blackboard.Instance.RemoteConfigUpToDate && WindowManager.Instance.CurrentPopup == null; });

        // Loads the match scene in the background while this window is still shown. With
        // allowSceneActivation off, Unity holds the reported progress at 0.9 until activation is
        // allowed, and the loop below waits for that value.
        async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Main Scene");
        // To prevent the scene from jumping to on activation
        async.allowSceneActivation = false;

        //Wait async load for scene selection menu level to complete while disabling input: 
        while (async.progress != 0.9f)
        {
            yield return 0;
        }


        //Choose players
        try
        {
            // Picks two different random players rated 85 or above, plus their teams. If the list
            // is null or has two or fewer entries, nothing is assigned here. If the lookup throws,
            // teams "BRA" and "GER" with default players are used instead.
            List<PlayerModel> players = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetPlayersWithAverageEqualOrHigher(85);
            if (players != null && players.Count > 2)
            {
                int index = Random.Range(0, players.Count);
                Blackboard.Instance.UserPlayer = players[index];
                Blackboard.Instance.UserTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.UserPlayer.TeamId);
                do
                {
                    index = Random.Range(0, players.Count);
                }
                while (players.IndexOf(Blackboard.Instance.UserPlayer) == index);
                Blackboard.Instance.OpponentPlayer = players[index];
                Blackboard.Instance.OpponentTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID(Blackboard.Instance.OpponentPlayer.TeamId);
            }
        }
        catch (System.Exception e)
        {
            DebugTools.Debugger.LogInfo($"Unable to grab the players with average above {85}. Falling back to BRA and GER players.");
            Singleton<Blackboard>.Instance.UserTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID("BRA");
            Singleton<Blackboard>.Instance.SetDefaultPlayer(false);
            Singleton<Blackboard>.Instance.OpponentTeam = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.GetTeamByID("GER");
            Singleton<Blackboard>.Instance.SetDefaultPlayer(true);
        }

        //Choose stadium
        string stadiumPath = string.Empty;
        Random.seed = Random.Range(0, 101);
        // Random.value times 100, truncated, gives 0 to 100, so 0–49 (about half the outcomes)
        // picks the user team's stadium and the rest the opponent's.
        int random = (int)(Random.value * 100);
        if (random < 50)
        {
            Singleton<Blackboard>.Instance.selectedStadiumName = "Stadium_" + Singleton<Blackboard>.Instance.UserTeam.ID;
            stadiumPath = Singleton<Blackboard>.Instance.UserTeam.Stadium.StadiumAsset.ResourcePath;
        }
        else
        {
            Singleton<Blackboard>.Instance.selectedStadiumName = "Stadium_" + Singleton<Blackboard>.Instance.OpponentTeam.ID;
            stadiumPath = Singleton<Blackboard>.Instance.OpponentTeam.Stadium.StadiumAsset.ResourcePath;
        }
        // The sprite is loaded from Resources by the chosen team's stadium asset path; its name is
        // "Stadium_" plus that team's ID.
        Singleton<Blackboard>.Instance.selectedStadiumSprite = (Sprite)Resources.Load(stadiumPath, typeof(Sprite));

        Blackboard.Instance.gameMode = Blackboard.GameMode.Tutorial;

        // Navigating away hides this window, and WindowHidden then allows the preloaded scene to
        // activate.
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchGUI);

        yield break; // Done
    }

    private IEnumerator CheckToShowAds()
    {
        // Waits until the end of the frame, then snaps the bar to 0.5, which also kills the
        // startup tween.
        yield return new WaitForEndOfFrame();
        adsLoaderViewConfigurator.SetProgressBar(loadFrameworkPercentage);

        //Check internet to go to main after timeout:
        if (Singleton<InternetManager>.Instance.internetStatus != InternetStatus.Online)
        {
            StartCoroutine(GoToMainDelayed(fillBarTimeWhenNoAds));
        }
        else
        {
            if (Blackboard.Instance.MustShowAds())
            {

                //Startup UNITY Ads:
                AdsManager.Instance.CacheSucceeded += AdsManagerCacheSucceeded;
                AdsManager.Instance.CachedFailed += AdsManagerCacheFailed;
                AdsManager.Instance.OnShown += AdsManagerInterstitialShown;
                AdsManager.Instance.OnDismissed += AdsManagerInterstitialDismissed;
                AdsManager.Instance.OnLeftApp += AdsManagerInterstitialLeftApp;

                AdsManager.Instance.Init();

                // Caching starts only once the manager reports Ready; until then the bar rests at
                // 0.5. The outcome of the cache request arrives through the callbacks above.
                yield return new WaitUntil(() => { return AdsManager.Instance.AdsManagerState == AdsManager.States.Ready; });

                AdsManager.Instance.CacheInterstitial(-1, "adUnitSplash");
                adsLoaderViewConfigurator.SetProgressBarAndStartTween(loadFrameworkPercentage, adsManagerInitPercentage, adsManagerInitTimeout);
            }
            else
            {
                StartCoroutine(GoToMainDelayed(fillBarTimeWhenNoAds));
            }
        }
    }

    private IEnumerator GoToMainDelayed(float delay)
    {
        // The bar fill and the wait share one duration, so the menu load starts as the bar reaches
        // full.
        adsLoaderViewConfigurator.CompleteProgressBar(delay);
        yield return new WaitForSeconds(delay);
        GoToMain();
    }

    private void GoToMain()
    {
        DebugTools.Debugger.LogInfo("Going to Main...");

        Singleton<SoundManager>.Instance.playMusic("Music_Menu");

        // LoadScene replaces the current scene, and this window with it, in a single synchronous
        // load.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Menu Scene");
    }

    // Callbacks
    void OnAppReady()
    {
        //Not used
    }

    void OnNew()
    {
        StartCoroutine(StartupLogic());
    }

    void OnLoadReady(bool loaded)
    {
        StartCoroutine(StartupLogic());
    }

    protected void OnDestroy()
    {
        // Stops pending waits and delayed menu loads started by this component when it is
        // destroyed.
        StopAllCoroutines();
    }
}
