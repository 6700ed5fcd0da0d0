/*
 * Shows a promo button once it is given a store URL, and hands the user on to the promoted app.
 * Init must succeed with a non-empty URL before GoToURL does anything, and the _initialized flag
 * both makes Init run only once and gates GoToURL. OpenInfoPopup does not check that flag. On
 * tap-through, Android's package manager is asked for a launch intent, and the store URL is opened
 * only when none exists.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Class that manages each one of the configurable buttons in diff.
/// </summary>
public class ConfigurableButton : MonoBehaviour
{
    [SerializeField]
    private string _appName = "puzzlequest";

    [SerializeField]
    private string _appSchemeIos;

    [SerializeField]
    private string _bundleIdAndroid;

    [SerializeField]
    private Animator _animator;

    private string _URL;
    private string _URLAndroid;
    private bool _initialized;
    
    public GameObject button;

    /// <summary>
    /// Initializes the button with the provided URLs.
    /// </summary>
    /// <param name="URL">URL for app downloading.</param>
    public void Init(string URL)
    {
        // Once one call succeeds, later calls are ignored even if they pass a different URL, so
        // the first non-empty URL is kept.
        if (_initialized)
            return;

        if (string.IsNullOrEmpty(URL))
        {
            Debugger.LogWarning("Trying to initialize a configurable button with an empty URL. Aborting...");
            // The button is hidden but _initialized stays false, so a later call with a real URL
            // can still show it.
            button.SetActive(false);
            return;
        }

        _URL = URL;

        button.SetActive(true);
        _animator.Play("Entry");

        _initialized = true;
    }
        
    /// <summary>
    /// Opens the Yes/No popup for the player to decide if he wants to download the app.
    /// </summary>
    public void OpenInfoPopup()
    {
        // The list holds, in order, the title, the body text, the confirm label and a false flag,
        // all localized except the flag.
        WindowViewConfiguration viewConfig = new WindowViewConfiguration(WindowContext.HeadSoccerHeroesButton,new System.Collections.Generic.List<object> {Localization.Get("PROMOTITLE"), 
                                    Localization.Get("PROMOTEXT"), 
                                    Localization.Get("PLAYNOW"), false});
        WindowManager.Instance.NavigateTo(WindowId.YesOrNoPopup, viewConfig);

        SingletonAnalyticsManager.Instance.DesignCrossPromoOpenPopup();
    }

    /// <summary>
    /// Goes to the application's store page.
    /// </summary>
    public void GoToURL()
    {
        // Before Init has succeeded, this does nothing, so the button cannot open anything.
        if (!_initialized)
            return;

        if (string.IsNullOrEmpty(_URL))
        {
            Debugger.LogWarning("Trying go to an empty URL. Aborting...");
            return;
        }

        TryOpenAppInAndroid();
    }

    // Attempts to open the full app, falling back to its store page.
    private void TryOpenAppInAndroid()
    {
        // These Unity Android bridge objects wrap Java references, so each exit path below
        // disposes the ones created so far.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (currentActivity == null)
        {
            Debugger.LogError("Unable to the current Android activity. Won't open the bundle: " + _bundleIdAndroid);
            unityPlayer.Dispose();
            return;
        }

        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

        if (packageManager == null)
        {
            Debugger.LogError("Unable to get the Android package manager. Won't open the bundle: " + _bundleIdAndroid);
            unityPlayer.Dispose();
            currentActivity.Dispose();
            return;
        }

        // Android returns null here when no launchable package with this id is installed.
        AndroidJavaObject intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", _bundleIdAndroid);

        // The app is missing, so analytics records a store visit and the stored URL is opened
        // instead.
        if (intent == null)
        {
            Debug.LogError("Error trying to open the bundle id: " + _bundleIdAndroid + ". Intent not found:.");
            SingletonAnalyticsManager.Instance.DesignCrossPromoGoToStore();
            Application.OpenURL(_URL);
        }
        else
        {
            SingletonAnalyticsManager.Instance.DesignCrossPromoGoToGame();
            currentActivity.Call("startActivity", intent);
        }

        unityPlayer.Dispose();
        currentActivity.Dispose();
        packageManager.Dispose();

        // Intent is null on the store path, so it is only disposed when it was obtained.
        if(intent != null)
            intent.Dispose();
    }
}
