/*
 * Loads the more-apps config from a device cache at startup, then downloads the server copy and
 * keeps whichever has the higher version, storing any replacement locally. Buttons read
 * moreAppsData, subscribe to onLoadedMoreApps, and check moreAppsDataLoaded and moreAppsUpdated to
 * decide whether to show themselves and fetch icons again. The event can fire twice: once after
 * the cached copy loads and once when the download ends, even if it failed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using JsonFx.Json;
using System.Linq;
using ElmeNex.Core.Utils;

public class SingletonAlleRoMoreAppsManager : PersistentSingleton<SingletonAlleRoMoreAppsManager> {

    public delegate void HasLoadedMoreApps();
    public event HasLoadedMoreApps onLoadedMoreApps;
    
    /// <summary>
    /// Set only when a downloaded config replaced the local one; buttons then download their icons
    /// again instead of using cached files.
    /// </summary>
    public bool moreAppsUpdated;

    public bool moreAppsDataLoaded;

    public string moreAppsURLiOS, moreAppsURLAndroid;

    private string moreAppsURL;
    
    public AlleRoMoreAppsConfig moreAppsData;

    public List<string> installedApps;

    private DataStore<AlleRoMoreAppsConfig> dataStore;

    private const string SAVE_NAME = "MoreApps_Android";

    /// <summary>
    /// Adds each reported app name only once, so the list holds no duplicates.
    /// </summary>
    public void UnityInstalledAppsHandler(string app)
    {
        if(installedApps == null) {
            installedApps = new List<string>();
        }

        if ( !installedApps.Contains(app) ) {
            installedApps.Add(app);
        }

        Debug.Log("[SINGLETONMOREAPPS] - Detected installed app: " + app);
    }

    void Awake()
    {
        dataStore = new DataStore<AlleRoMoreAppsConfig>();
        
        if( installedApps == null ) {
            installedApps = new List<string>();
        }
        
        // The Android URL is always used; moreAppsURLiOS is never read here.
        moreAppsURL = moreAppsURLAndroid;

        moreAppsData = dataStore.Retrieve(SAVE_NAME);

        // Load old saved More Apps data
        if (moreAppsData != null) {
            moreAppsDataLoaded = true;
            // Only listeners registered before this Awake are notified here; later ones see
            // moreAppsDataLoaded in their Start.
            if( onLoadedMoreApps != null ) {
                Debug.Log("<color=green>[SINGLETONMOREAPPS] - Calling listeners in the Singleton's Awake.</color>");
                onLoadedMoreApps();
            }

            Debug.Log("<color=green>-------- Loaded More Apps config file from local -----  version " + moreAppsData.version + "</color>");
        } else {
            Debug.Log("-------- There is no previous More Apps data. -------");
        }

        // Load More Apps Data from server, updates both local file and moreAppsData
        StartCoroutine(LoadAlleRoMoreAppsData());

        DontDestroyOnLoad(gameObject);
    }

    IEnumerator LoadAlleRoMoreAppsData()
    {
        if (string.IsNullOrEmpty(moreAppsURL))
        {
            Debug.LogWarning("[SINGLETONMOREAPPS] - Trying to load More Apps info from an empty URL. Stopping...");
            yield break;
        }

        // variables to hold the JSON objects
        AlleRoMoreAppsConfig savedDataAux = null;

        // A random query parameter over the whole int range keeps the config request from being
        // served out of an HTTP cache.
        string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(System.Int32.MinValue, System.Int32.MaxValue);

        // start the request
        WWW www = new WWW(moreAppsURL + randomParameterToAvoidCache);

        // wait until the download is finished
        yield return www;

        string downloadedData = string.Empty;

        if (string.IsNullOrEmpty(www.error)) {
            downloadedData = www.text;
            if (!string.IsNullOrEmpty(downloadedData))
            {
                try
                {
                    // A parse failure is logged and treated like a failed download, leaving the
                    // current data in place.
                    savedDataAux = LitJson.JsonMapper.ToObject<AlleRoMoreAppsConfig>(downloadedData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    savedDataAux = null;
                }
            }
        }

        bool saveNewFile = false;
        if (savedDataAux != null)
        {
            if (moreAppsData != null)
            {
                // For example, local 3 and server 4 replaces, local 4 and server 3 keeps the local
                // copy, and a server version of 0 always replaces.
                if (moreAppsData.version < savedDataAux.version ||
                        savedDataAux.version == 0)
                {
                    saveNewFile = true;
                }
                else
                {
                    Debug.Log("<color=green>[SINGLETONMOREAPPS] - Current AlleRo More Apps saved version is newer than server one</color>");
                }
            }
            else
            {
                Debug.Log("<color=green>[SINGLETONMOREAPPS] - There is no local AlleRo More Apps save file </color>");
                saveNewFile = true;
            }

            if (saveNewFile)
            {
                // The new config is saved under SAVE_NAME so the next launch starts from it.
                moreAppsData = savedDataAux;
                dataStore.Store(moreAppsData, SAVE_NAME);
                moreAppsUpdated = true;

            }

            Debug.Log("<color=green>" + "---------------\tAlleRo More Apps config file  downloaded ---------------- version" + moreAppsData.version + "</color>");
        }
        else
        {
            Debug.Log("[SINGLETONMOREAPPS] - AlleRo More Apps file not loaded");
        }

        // Runs whether or not the download succeeded, so listeners always get this second
        // notification, possibly with unchanged or still null data.
        moreAppsDataLoaded = true;
        if( onLoadedMoreApps != null ) {
            Debug.Log("<color=green>[SINGLETONMOREAPPS] - Calling listeners in the LoadAlleRoMoreAppsData ending.</color>");
            onLoadedMoreApps();
        }
    }
}
