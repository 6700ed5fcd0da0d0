/*
 * Tracks internet reachability and fetches network time as a persistent singleton. A connectivity
 * check runs either as a coroutine that updates internetStatus and so raises InternetStatusUpdated
 * and, when Online, InternetOnline, or synchronously through CheckInternetConnection, which only
 * returns a status. Time fetching queries the NIST endpoint, parses the time attribute in
 * NistResponseToDate and falls back to DateTime.Now on failure; the async path delivers the result
 * through InternetOrSystemTimeFetched. The Checking status and checkingNistTime keep a second
 * coroutine of each kind from starting while one runs.
 */
using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using DebugTools;
using JsonFx.Json;
using ElmeNex.Core.Utils;

public class InternetManager : PersistentSingleton<InternetManager>
{
    public delegate void InternetOnlineDelegate();
    public delegate void InternetRealTimeDelegate(DateTime time);
    public delegate void InternetStatusUpdatedDelegate(InternetStatus status);
    public event InternetOnlineDelegate InternetOnline;
    public event InternetStatusUpdatedDelegate InternetStatusUpdated;
    public event InternetRealTimeDelegate InternetOrSystemTimeFetched;

    private InternetStatus _internetStatus;
    public InternetStatus internetStatus
    {
        get
        {
            return _internetStatus;
        }
        // Every assignment raises InternetStatusUpdated, even when the value is unchanged, and
        // then also InternetOnline whenever the new value is Online.
        private set
        {
            _internetStatus = value;

            Debugger.LogDebug("Internet status updated to: " + internetStatus);

            if (InternetStatusUpdated != null)
            {
                InternetStatusUpdated(_internetStatus);
            }

            if (InternetOnline != null && _internetStatus == InternetStatus.Online)
            {
                InternetOnline();
            }
        }
    }

    /// <summary>
    /// Check the internet connection using a coroutine.
    /// </summary>
    public void CheckInternetConnectionAsync()
    {
        Debugger.LogInfo("Checking Internet connection async.");
        StartCoroutine(InternetConnectionChecker());
    }

    private IEnumerator InternetConnectionChecker()
    {
        // The Checking state doubles as the in-progress guard; it is set before the first yield,
        // so a second call on the same frame already sees it.
        if (internetStatus == InternetStatus.Checking)
        {
            Debugger.LogInfo("Already checking internet status. Skipping");
            yield break;
        }

        internetStatus = InternetStatus.Checking;

        WWW google = new WWW("http://ajax.googleapis.com/ajax/services/search/web");
        yield return google;
        if (google.error == null)
        {
            // Reachability counts as Online when the response arrives without error and wrapping
            // its text in a JsonReader throws nothing.
            try
            {
                JsonReader json = new JsonReader(google.text);

                internetStatus = InternetStatus.Online;
            }
            catch (Exception)
            {
                internetStatus = InternetStatus.Offline;
            }
        }
        else
        {
            internetStatus = InternetStatus.Offline;

            Debugger.LogDebug(google.error);
        }
    }

    /// <summary>
    /// Blocks the calling thread while the stream opens; it leaves internetStatus alone, raises no
    /// events, and maps any exception to Offline.
    /// </summary>
    public InternetStatus CheckInternetConnection()
    {
        try
        {
            using (WebClient webClient = new System.Net.WebClient())
            using (Stream stream = webClient.OpenRead("http://ajax.googleapis.com/ajax/services/search/web"))
            {
                JsonReader outer = new JsonReader(stream);
                return InternetStatus.Online;
            }
        }
        catch
        {
            return InternetStatus.Offline;
        }
    }

    /// <summary>
    /// Replacement for system time
    /// </summary>
    public void GetNistOrSystemDateAsync()
    {
        Debugger.LogDebug("Checking NIST time async.");

        StartCoroutine(NistAsyncRequest(new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b")));
    }

    private bool checkingNistTime;
    /// <summary>
    /// checkingNistTime is set before the yield and cleared after the event fires, so a request
    /// started meanwhile is dropped with a log line.
    /// </summary>
    private IEnumerator NistAsyncRequest(WWW www)
    {
        if (checkingNistTime)
        {
            Debugger.LogDebug("Already checking NIST time");
            yield break;
        }

        checkingNistTime = true;

        yield return www;

        if (www.error == null)
        {
            if (InternetOrSystemTimeFetched != null)
            {
                InternetOrSystemTimeFetched(NistResponseToDate(www.text));
            }
        }
        else
        {
            // On a request error the handlers still get a value, the local system time.
            Debugger.LogDebug("Can't get internet time, using system time");

            if (InternetOrSystemTimeFetched != null)
            {
                InternetOrSystemTimeFetched(DateTime.Now);
            }
        }

        checkingNistTime = false;
    }

    /// <summary>
    /// Replacement for system time
    /// </summary>
    /// <returns>The nist system date.</returns>
    public DateTime GetNistOrSystemDate()
    {
        Debugger.LogDebug("Checking NIST time sync.");

        DateTime systemDate = DateTime.MinValue;

        String nistRelTimeApi = "http://nist.time.gov/actualtime.cgi?lzbc=siqm9b";

        String systemDateString = MakeRequestToURL(nistRelTimeApi);

        // An empty string from MakeRequestToURL stands for any failure or non-OK reply and selects
        // the system clock.
        if (String.IsNullOrEmpty(systemDateString))
        {
            systemDate = DateTime.Now;
            Debugger.LogDebug("Can't get internet time, using system time" + Environment.NewLine);
        }
        else
        {
            systemDate = NistResponseToDate(systemDateString);
        }

        return systemDate;
    }

    /// <summary>
    /// Sends an uncached GET and returns the body only for a 200 reply; other outcomes give an
    /// empty string, and exceptions are logged and swallowed rather than thrown.
    /// </summary>
    public String MakeRequestToURL(String url)
    {
        Debugger.LogDebug("Making request to: " + url);

        //configure WebRequest
        var request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "GET";
        request.Accept = "text/html, application/xhtml+xml, */*";
        request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);

        String response = String.Empty;

        try
        {
            using (var responseRequest = (HttpWebResponse)request.GetResponse())
            {
                if (responseRequest.StatusCode == HttpStatusCode.OK)
                {
                    // Process the response stream... (could be JSON, XML or HTML etc.)
                    using (var sr = new StreamReader(responseRequest.GetResponseStream()))
                    {
                        response = sr.ReadToEnd();
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debugger.LogError("Received empty response after make a request to: " + url + Environment.NewLine + e.Message + Environment.NewLine + e.StackTrace);
        }

        return response;
    }

    private DateTime NistResponseToDate(string response)
    {
        try
        {
            // Captures the quoted value after time=", so time="1500000000000000" yields that digit
            // string; no match gives an empty string, which makes the conversion throw and the
            // catch return DateTime.Now.
            string sresponse = Regex.Match(response, @"(?<=\btime="")[^""]*").Value;

            // The number is divided by 1000 to get milliseconds, so 1500000000000000 becomes
            // 1500000000000 ms after the Unix epoch.
            double milliseconds = Convert.ToInt64(sresponse) / 1000.0;

            // The epoch value has Unspecified kind, which ToLocalTime treats as UTC before
            // converting to local time.
            DateTime datetime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();

            Debugger.LogDebug("Real time fetched from internet: " + datetime);

            // After a successful parse, a stored game-services login that Social.localUser no
            // longer confirms is cleared, auto-login is turned off and the blackboard is saved.
            if (Singleton<Blackboard>.Instance.GameServicesAuthentified && !UnityEngine.Social.localUser.authenticated)
            {
                Singleton<Blackboard>.Instance.GameServicesAuthentified = false;
                Singleton<Blackboard>.Instance.config.PlayGamesAutologinEnabled = false;
                Singleton<Blackboard>.Instance.Save(-1);
            }

            return datetime;
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
    }
}
