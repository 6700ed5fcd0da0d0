/*
 * Fills one button in the more-apps panel from the manager's shared config, using the entry whose
 * position matches this button's enum index. It subscribes to the manager's load event in Awake
 * and also checks the loaded flag in Start, so it works whether the data arrives before or after
 * the button exists. The icon comes from the network when the config changed or no cached file
 * exists, otherwise from persistent storage, then from Resources. A press opens the installed
 * Android app by bundle id, or the store URL if it is not installed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;
using System.Linq;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AlleRoAppButton : MonoBehaviour {

    /// <summary>
    /// Entries are matched by the zero-based index, so One matches an entry whose "position" is "0"
    /// and Ten matches "9".
    /// </summary>
    public enum Position {
        One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten
    };

    public Position position;

    public string appScheme;

    public string appURL;

    public string bundleId;

    private int _position;
    private string iconURL;
    private bool buttonEnabled;
    private Image icon;

    private void Awake()
    {
        _position = (int) position;
        SingletonAlleRoMoreAppsManager.Instance.onLoadedMoreApps += this.CanLoadAppIcon;
        icon = GetComponentInChildren<Image>();
    }

    private void Start()
    {
        if(SingletonAlleRoMoreAppsManager.Instance.moreAppsDataLoaded) {
            CanLoadAppIcon();
        }
    }

    private void OnDestroy()
    {
        if( SingletonAlleRoMoreAppsManager.IsInstanceValid ) {
            SingletonAlleRoMoreAppsManager.Instance.onLoadedMoreApps -= this.CanLoadAppIcon;
        }
    }

    /// <summary>
    /// For an icon URL ending in ".../logo.png" this returns "logo.png", which is also the name of
    /// the cache file under persistentDataPath.
    /// </summary>
    private string GetIconName() {
        return iconURL.Split('/').Last();
    }

    /// <summary>
    /// Drops everything from the first dot, so "logo.png" gives "logo"; this name is used for the
    /// Resources fallback and the analytics label.
    /// </summary>
    private string GetAppName() {
        return GetIconName().Split('.').First();
    }

    private bool ResourceNotFetched() {
        return !File.Exists(Application.persistentDataPath + "/" + GetIconName()); 
    }

    IEnumerator LoadAppIcon()
    {
        // A newer config forces a fresh download even when a cached file exists, because the icon
        // stored under that name may have changed.
        if( SingletonAlleRoMoreAppsManager.Instance.moreAppsUpdated || ResourceNotFetched() ) {
            Debug.Log("<color=green>[LALIGAAPPBUTTON] - Loading icon from remote: " + iconURL + "</color>");
            // A query value between 0 and 9,999,999 makes each request URL differ, so cached
            // responses are not reused.
            string randomParameterToAvoidCache = "?p=" + Random.Range(0, 10000000);
            WWW request = new WWW(iconURL + randomParameterToAvoidCache);
            // Wait until the download is done
            yield return request;
            if (string.IsNullOrEmpty(request.error))
            {
                Texture2D texture = request.texture;
                icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                Debug.Log("<color=green>[LALIGAAPPBUTTON] - WRITING icon to: " + Application.persistentDataPath + "/MoreApps/" + GetIconName() + "</color>");
                // The downloaded texture is re-encoded as PNG and cached for later runs, whatever
                // format the server sent.
                File.WriteAllBytes(Application.persistentDataPath + "/" + GetIconName(), texture.EncodeToPNG());
            } else
            {
                // A failed download falls back to the cached file or the bundled icon.
                SetLocalIcon();
            }
        } else
        {
            SetLocalIcon(); 
        }
        // Presses are ignored until this point, so the button does nothing while its icon loads,
        // whatever the outcome.
        buttonEnabled = true;
    }

    private void SetLocalIcon() {  
        if(File.Exists(Application.persistentDataPath + "/" + GetIconName())) {
            Debug.Log("<color=green>[LALIGAAPPBUTTON] - READING icon from: " + Application.persistentDataPath + "/MoreApps/" + GetIconName() + "</color>");
            byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + GetIconName());
            // The 152x152 size is only a starting value, because LoadImage resizes the texture to
            // the decoded image.
            Texture2D texture = new Texture2D(152, 152, TextureFormat.ARGB32, false);
            texture.LoadImage(bytes);
            icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        } else {
            Debug.Log("<color=green>[LALIGAAPPBUTTON] - Icon: " + iconURL + " does not exist in local storage.</color>");
            Debug.Log("<color=green>[LALIGAAPPBUTTON] - READING icon from Resources </color>");
            Sprite resourceIcon = Resources.Load<Sprite>("MoreAppsIcons/" + GetAppName());
            if( resourceIcon != null ) {
                icon.sprite = resourceIcon;
            } else {
                // The Image keeps whatever sprite it already had.
                Debug.Log("<color=green>[LALIGAAPPBUTTON] - icon from Resources do not exist, using generic icon.</color>");
            }
        }
    }

    /// <summary>
    /// Logs the press under the app name before trying to launch.
    /// </summary>
    public void AppPressed()
    {
        if(!buttonEnabled) {
            return;
        }

        SingletonAnalyticsManager.Instance.DesignMoreAppsButtonPressed(GetAppName());

        TryOpenAppInAndroid();
    }

    /// <summary>
    /// Asks the Android package manager for a launch intent for bundleId; a null intent means the
    /// app is not installed, so the store URL opens instead.
    /// </summary>
    private void TryOpenAppInAndroid()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        if (null == ca)
        {
            DebugTools.Debugger.LogError("Unable to the current Android activity. Won't open the bundle: " + bundleId);
            return;
        }

        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        if (null == packageManager)
        {
            DebugTools.Debugger.LogError("Unable to get the Android package manager. Won't open the bundle: " + bundleId);
            return;
        }

        AndroidJavaObject intentObject = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", new object[] { bundleId });
        if (null == intentObject)
        {
            DebugTools.Debugger.LogError("Error trying to open the bundle id: " + bundleId + ". Intent not found:.");
            SingletonAnalyticsManager.Instance.DesignCrossPromoGoToStore();
            Application.OpenURL(appURL);
            up.Dispose();
            ca.Dispose();
            packageManager.Dispose();
            return;
        }else{
             SingletonAnalyticsManager.Instance.DesignCrossPromoGoToGame();
            ca.Call("startActivity", intentObject);
        }

        // Clean up
        up.Dispose();
        ca.Dispose();
        packageManager.Dispose();
        if (intentObject != null)
        {
            intentObject.Dispose();
        }

    }
    /// <summary>
    /// This can run more than once: when the manager fires its event after reading the local file,
    /// again after the download, and from Start. Each call redoes the lookup and starts a new icon
    /// coroutine.
    /// </summary>
    public void CanLoadAppIcon()
    {
        Dictionary<string, string> app = new Dictionary<string, string>();
        AlleRoMoreAppsConfig data = SingletonAlleRoMoreAppsManager.Instance.moreAppsData;
        
        app = (data == null || data.apps == null) ? null : data.apps.Where(delegate (Dictionary<string, string> entry) {
            return entry["position"] == _position.ToString(); }).FirstOrDefault();

        if( app != null ) {
            iconURL = app["icon"];
            appURL = app["urlStore"];
            bundleId = app["bundleId"];

            GetComponentInChildren<Text>().text = app["name"];
            StartCoroutine(LoadAppIcon());
        } else {
            // Hides the button when no config exists or the config has no entry for this position.
            gameObject.SetActive(false);
        }
    }
}
