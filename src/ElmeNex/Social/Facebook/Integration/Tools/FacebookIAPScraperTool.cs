/*
 * Re-scrapes in-app product pages through the Facebook Graph API and logs the product id returned
 * for each page. An immediate-mode GUI panel walks through the initialisation and login states.
 * The coroutine ScrapeProductsURLs waits for login, joins the configured locales, then posts one
 * scrape request per URL and yields until that request's callback fires before moving on.
 * ScrapeProductInfo wraps the FB.API call and always reports back through the callback, passing
 * null on error, so the coroutine's wait loop can end. isScrapping, isDone and scrappingStatus are
 * shared between the coroutine and the panel, which reads them every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;

using Facebook.Unity;

using ElmeNex.Core.Utils;

namespace ElmeNex.Social.Facebook.Integration.Tools
{
    /// <summary>
    /// Facebook IAP Scraper: Each time we modify the IAP products:
    /// - Title/Description/Icon
    /// - Prices
    /// - etc.
    /// we have to let FB to know the new changes. This tool run once to:
    /// - Let FB know about changes [Forcing FB to scrape again the products Onw!]
    /// - Send back the new generated product.ID for the products (Now the are changed)
    /// 
    /// Techo-Note: We need a new product.ID for each product change, because of the 
    /// FB protocol doesn't allow to change product info once already registered.
    /// This limitation might change in the future...
    /// 
    /// Run Me In Some Random Scene!!
    /// </summary>
    public class FacebookIAPScraperTool : MonoBehaviour
    {
        #region PUBLIC_MEMBERS

        /// <summary>
        /// Locales are sent as one comma-joined locale parameter; when this is null, no locale
        /// parameter is sent.
        /// </summary>
        public string[] scrapeLocaleList;
        #endregion // PUBLIC_MEMBERS

        #region PRIVATE_MEMBERS

        /// <summary>
        /// When true, a URL whose scrape failed is requested again after a one-second pause instead
        /// of being left with a placeholder id.
        /// </summary>
        public bool autoRetryOnFail = true;
        /// <summary>
        /// isScrapping is true only while the coroutine runs; isDone stays true after a run until
        /// Restart is pressed; scrappingStatus is the progress text the panel shows.
        /// </summary>
        private bool isScrapping;
        private bool isDone;
        private string scrappingStatus = string.Empty;

        /// <summary>
        /// Created in Awake with this component; the panel and the coroutine read its IsInitialized
        /// and IsUserLogged flags.
        /// </summary>
        private FacebookManager fbMgr;

        #endregion // PRIVATE_MEMBERS

        #region UNITY_API
        private void Awake()
        {
            // Keeps the object, its manager and any running coroutine alive across scene loads.
            DontDestroyOnLoad(gameObject);

            fbMgr = new FacebookManager(this);
        }
        #endregion // UNITY_API

        #region ELMENEX_PRIVATE_METHODS

        protected IEnumerator ScrapeProductsURLs(string[] productsUrls)
        {
            isScrapping = true;

			// Polls once a second until the user is logged in, so the coroutine can be started
			// before login.
			while (!fbMgr.IsUserLogged)
			{
				Debug.Log(string.Format("User is not logged in"));
				yield return new WaitForSeconds (1.0f);
			}

            // One slot per URL, filled by index from the callback; a failed attempt writes a
            // placeholder, which a retry overwrites.
            string[] productsIds = new string[productsUrls.Length];

            // Send the list of languages to scrape to FB
            string scrapeLocaleParam = null;
            // scrapeLocaleParam starts null, and += on null yields the appended string, so
            // ["en_US","es_ES"] gives "en_US,es_ES"; an empty array leaves it null and sends no
            // locale.
            bool hasScrapeLocales= scrapeLocaleList != null; 
            if (hasScrapeLocales)
            {
                for (int i = 0; i < scrapeLocaleList.Length; ++i)
                {
                    if (i < scrapeLocaleList.Length - 1)
                    {
                        scrapeLocaleParam += scrapeLocaleList[i] + ",";
                    }
                    else
                    {
                        scrapeLocaleParam += scrapeLocaleList[i];
                    }
                }
                Debug.Log(string.Format("Scraping products for the following languages: {0}", scrapeLocaleParam));
            }

            string results = string.Empty;
            bool success = true;
            // Requests run one at a time: the loop yields until each callback fires, so the i
            // captured by the lambda still indexes the URL that was sent when the callback runs.
            for (int i = 0; i < productsUrls.Length; ++i)
            {
                bool receivedResult = false;
                bool scrappedOk = false;
                // i is zero-based, so the first of five URLs shows Processing 0/5; the wait loop
                // appends one dot per second, and a failure appends E.
                scrappingStatus = string.Format("Processing {0}/{1}", i, productsUrls.Length);
                ScrapeProductInfo(productsUrls[i], true, (responseDict) =>
                {
                    receivedResult = true;
                    if (responseDict != null)
                    {
                        Debug.Log(string.Format("Product Id: {0} for product URL:\n{1}", responseDict["id"], productsUrls[i]));
                        productsIds[i] = responseDict["id"] as string;
                        scrappedOk = true;
                    }
                    else
                    {
                        Debug.LogError(string.Format("Failed scrapping for product URL: {0}", productsUrls[i]));
                        productsIds[i] = "??????????????";
                        scrappedOk = false;
                    }

                    if(scrappedOk)
                    {
                        // Builds one C# array-initializer line per id, commented with the page
                        // name: ".../coins_small.html" becomes "coins_small". After every fourth
                        // index (3, 7, ...) a blank line groups them. Failed pages add no line.
                        string[] tokens = productsUrls[i].Split('/');
                        results += string.Format("\t\t\"{0}\", // {1}\n", productsIds[i], tokens[tokens.Length - 1].Replace(".html", string.Empty));
                        if ((i+1)% 4 == 0)
                        {
                            results += "\t\t\n";
                        }
                    }
                }, scrapeLocaleParam);

                // 15/02/2018: Adjust wait time to 1''
                while (!receivedResult)
                {
                    yield return new WaitForSeconds(1.0f);
                    scrappingStatus += ".";
                }

                // Decrementing i makes the loop's ++i land on the same URL, so with retry on, the
                // loop moves past a URL only once it succeeds; success is cleared on any failure,
                // even if a later retry works.
                success &= scrappedOk;
                if(!scrappedOk && autoRetryOnFail)
                {
                    scrappingStatus += "E";
                    yield return new WaitForSeconds(1.0f);
                    Debug.LogWarning(string.Format("Retrying failed product url: {0}", productsUrls[i]));
                    --i; // Again
                    success = false;
                }
            }

            // {{ and }} are format escapes for literal braces, wrapping the collected lines as an
            // initializer block.
            Debug.Log(string.Format("Finished! Results: \n\t{{\n{0}\t}};", results));
            isScrapping = false;
            isDone = true;
            scrappingStatus = success ? "All fine" : "Please, review log to see errors";
        }

        /// <summary>
        /// Posts to the Graph API root with the page URL as id, the scrape flag, and locale when
        /// one is given. Returns false only if FB.API throws; either way the callback runs, with
        /// null on an exception or an error response and with the result dictionary otherwise.
        /// </summary>
        private bool ScrapeProductInfo(string productUrl, bool scrapeProductInfo, System.Action<IDictionary<string, object>> responseCallback, string targetLocale = null)
        {
            try
            {
                Dictionary<string, string> urlParam = new Dictionary<string, string>() { 
                            { "id", productUrl },
                            { "scrape", scrapeProductInfo ? "true" : "false" },
                        };

                if (targetLocale != null)
                {
                    urlParam["locale"] = targetLocale;
                }

                FB.API(string.Empty, HttpMethod.POST, (response) =>
                {
                    IDictionary<string, object> responseDictionary = null;
                    if (!string.IsNullOrEmpty(response.Error))
                    {
                        Debug.LogWarning(string.Format("[FacebookPayments] ScrapeProductInfo: error while getting product info: {0}", response.Error));
                    }
                    else
                    {
                        responseDictionary = response.ResultDictionary;
                    }

                    if (responseCallback != null)
                    {
                        responseCallback(responseDictionary);
                    }
                }, urlParam);
            }
            catch (System.Exception ex)
            {
                Debug.LogWarning(string.Format("[FacebookPayments] ScrapeProductInfo: FB.API call failed: {0}", ex.Message));
                if (responseCallback != null)
                {
                    responseCallback(null);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps the panel in one vertical group so its controls stack.
        /// </summary>
        private void OnGUI()
        {
            GUILayout.BeginVertical();
            OnGUI_Impl();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws only the step that applies: initialise, then log in, then scrape. The logged-in
        /// branch shows the result after a run, the scrape button when idle, or progress while
        /// scraping.
        /// </summary>
        private void OnGUI_Impl()
        {
            GUILayout.Space(10);
            if (!fbMgr.IsInitialized)
            {
                if (GUILayout.Button("Init Facebook"))
                {
                    Debug.LogError("TODO: Init Facebook Lib");
                }
            }
            else
            {
                GUILayout.Space(50);

                if (!fbMgr.IsUserLogged)
                {
                    if (GUILayout.Button("Login Facebook"))
                    {
                        fbMgr.Login(false);
                    }
                }
                else
                {
                    GUILayout.Space(50);

                    if (isDone)
                    {
                        GUILayout.Label(string.Format("Done => {0}", scrappingStatus));
                        // Restart clears only isDone; scrappingStatus keeps its last text until a
                        // new run overwrites it.
                        if (GUILayout.Button("Restart"))
                        {
                            isDone = false;
                        }
                    }
                    else if (!isScrapping &&  GUILayout.Button("Scrape Facebook Products URLs"))
                    {
                        Debug.Log("Scraping products URLs...");
                    }
                    else
                    {
                        // Reached while scraping, because the && skips drawing the button then,
                        // and also on any idle frame where the button was not clicked.
                        GUILayout.Label(string.Format("Please Wait!! => {0}", scrappingStatus));
                    }
                }
            }
        }

        #endregion // ELMENEX_PRIVATE_METHODS
    }
}
