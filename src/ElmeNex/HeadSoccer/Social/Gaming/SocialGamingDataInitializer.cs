/*
 * Loads the SocialGamingSave config that maps achievement and leaderboard names to platform IDs.
 * The constructor first reads it from the local DataStore, and the coroutine can replace it with a
 * downloaded copy. SocialDataLoaded gates the derived classes' calls, and OnSocialDataLoaded fires
 * after a successful load.
 */
namespace ElmeNex.HeadSoccer.Social.Gaming
{
    using System;
    using System.Collections;
    using DebugTools;
    using UnityEngine;

    public abstract class SocialGamingDataInitializer
    {
        public const string SAVE_NAME = "SocialGamingSave";
        public Action<string> OnSocialDataLoaded;
        protected SocialGamingSave socialGamingSave;
        /// <summary>
        /// Set to true only when socialGamingSave holds a loaded config.
        /// </summary>
        public bool SocialDataLoaded;
        private DataStore<SocialGamingSave> dataStore;

        public string serverURL = "https://social-data.example/SocialGamingSave.json";

        public SocialGamingDataInitializer ()
        {
            dataStore = new DataStore<SocialGamingSave> ();
            socialGamingSave = dataStore.Retrieve (SAVE_NAME);
            if (socialGamingSave != null)
            {
                SocialDataLoaded = true;
                // No derived constructor has run yet at this point, so OnSocialDataLoaded is still
                // null and this invocation reaches no subscriber.
                if (OnSocialDataLoaded != null)
                    OnSocialDataLoaded (null);

            } else
            {
                Debugger.LogWarning ("Unable to load SocialGamingSave from resources...");
            }
        }

        /// <summary>
        /// Coroutine that yields until the WWW download finishes and then parses the text through
        /// the DataStore.
        /// </summary>
        IEnumerator LoadServerFile ()
        {
            Debugger.LogDebug ("Fetching Social Gaming Save...");
            //Request server file
            WWW www = new WWW (serverURL);
            yield return www;

            string downloadedData = www.text;

            var socialGamingSaveAux = dataStore.RetrieveDirecltyFormTextFile (downloadedData);

            if (socialGamingSaveAux != null)
            {
                // Compares versions: with a local version 3, a download of 3 or higher replaces
                // and stores it, while a download of 2 keeps the local copy. Either way, the code
                // below marks the data loaded and fires the event.
                if (socialGamingSave == null || socialGamingSaveAux.version >= socialGamingSave.version)
                {
                    socialGamingSave = socialGamingSaveAux; 
                    dataStore.Store (socialGamingSave, SAVE_NAME);
                } 

                SocialDataLoaded = true;

                // Passes the raw downloaded text even when the older local copy was kept.
                if (OnSocialDataLoaded != null)
                    OnSocialDataLoaded (www.text);

            } else
            {
                Debugger.LogWarning ("Unable to fetch SocialGamingSave from the internet...");
            }
        }
    }
}
