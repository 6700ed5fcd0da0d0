/*
 * Drives a single interstitial ad through a state machine. Init moves from NotInitialized to
 * Initializing and calls AdsLibManager, and the public On… methods take that library's callbacks
 * and move the state on to Ready, Caching, Cached, Showing and back to Idle. Each public request
 * checks AdsManagerState and only logs and skips when the state does not allow it. The init and
 * cache requests each start a timeout coroutine that reverts the state and raises a failure event
 * carrying the timeout unless a callback stops it first. Every transition passes through the
 * AdsManagerState setter, which notifies OnStateChanged listeners.
 */
using System;
using System.Collections;
using System.Diagnostics;
using DebugTools;
using DebugDebugger = DebugTools.Debugger;
using ElmeNex.Core.Utils;
using UnityEngine;

public class AdsManager : PersistentSingleton<AdsManager>
{
    public enum States { NotInitialized, Initializing, Ready, Idle, Caching, Cached, Showing }

    /// <summary>
    /// Starts as NotInitialized, the enum's first member, so the first Init call proceeds.
    /// </summary>
    private AdsManager.States adsManagerStates;

    public AdsManager.States AdsManagerState
    {
        get { return this.adsManagerStates; }
        // Raises OnStateChanged on every assignment, including one that repeats the current state.
        private set
        {
            this.adsManagerStates = value;
            if (OnStateChanged != null)
                OnStateChanged.Invoke(this.adsManagerStates);
        }
    }

    public delegate void AdsManagerStateHandler(AdsManager.States state);
    public event AdsManagerStateHandler OnStateChanged;

    /// <summary>
    /// Failure listeners receive the timeout in seconds that expired, or 0 when the library itself
    /// reported the failure.
    /// </summary>
    public delegate void AdsManagerTimeoutEventHandler(float time);
    public event AdsManagerTimeoutEventHandler InitFailed;
    /// <summary>
    /// The coroutine handles are kept so that callbacks can stop a pending timeout. The matching
    /// Counting flags are true only while that coroutine is waiting.
    /// </summary>
    private IEnumerator timeoutCacheCorutine;
    private bool timeoutCacheCounting;
    private IEnumerator timeoutInitCorutine;
    private bool timeoutInitCounting;
    /// <summary>
    /// Counts Init calls. CacheInterstitial re-runs Init on its own only when this is above zero.
    /// </summary>
    private int initTries;
    /// <summary>
    /// Set when a cache request arrives after an earlier Init left the state at NotInitialized.
    /// OnInitSucceeded consumes it, and init failure or timeout clears it.
    /// </summary>
    private bool cacheInQueue;
    /// <summary>
    /// The stopwatches only feed log messages with the elapsed seconds.
    /// </summary>
    private Stopwatch initTime = new Stopwatch();
    private Stopwatch cacheTime = new Stopwatch();

    /// <summary>
    /// Holds the placement of the latest non-empty cache request for ForceShowCachedInterstitial.
    /// It is cleared on Init, cache failure, display, dismissal and leaving the app.
    /// </summary>
    private string _lastPlacementCached;
    public string LastPlacementCached
    {
        get { return _lastPlacementCached; }
        set
        {
            _lastPlacementCached = value;
            DebugDebugger.LogInfo("[Iron Source] Last placement cached set to: " + _lastPlacementCached, default(LogColor), default(LogStyle));
        }
    }

    public delegate void AdsManagerEventHandler();
    public event AdsManagerEventHandler InitSucceeded;
    public event AdsManagerEventHandler CacheSucceeded;
    public event AdsManagerTimeoutEventHandler CachedFailed;
    public event AdsManagerEventHandler OnShown;
    public event AdsManagerEventHandler OnDismissed;
    public event AdsManagerEventHandler OnLeftApp;

    public void Init()
    {
        // Counted before the state check, so even a skipped call lets a later cache request retry
        // Init.
        this.initTries++;
        this.initTime.Start();
        LastPlacementCached = string.Empty;
        if (this.AdsManagerState == AdsManager.States.NotInitialized)
        {
            DebugDebugger.LogInfo("[Iron Source] Initializing Iron Source.", default(LogColor), default(LogStyle));
            this.AdsManagerState = AdsManager.States.Initializing;
            // An initTimeOut of zero starts no timer, so only OnInitSucceeded or OnInitFailed can
            // leave Initializing.
            if (AdsManagerSettingsManager.Settings.initTimeOut != 0.0f)
            {
                this.timeoutInitCorutine = this.TimeoutInitCounter(AdsManagerSettingsManager.Settings.initTimeOut);
                this.StartCoroutine(this.timeoutInitCorutine);
            }
            AdsLibManager.Init(this.gameObject.name);
        }
        else
            DebugDebugger.LogWarning("[Iron Source] Ads already initialized, skipping.", default(LogColor), default(LogStyle));
    }

    /// <summary>
    /// A timeout of -1 means the cacheTimeOut from settings. Other negative values are clamped to 0
    /// later, which disables the timer; for example, CacheInterstitial(-5f) caches with no timeout.
    /// </summary>
    public void CacheInterstitial(float timeout = -1.0f, string placement = "")
    {
        // Sets time if default (-1) was passed
        if (timeout == -1.0f)
            timeout = AdsManagerSettingsManager.Settings.cacheTimeOut;
        switch (this.AdsManagerState)
        {
            case States.NotInitialized:
                // After an earlier Init has failed or timed out, this retries it and queues the
                // cache. The queue keeps neither timeout nor placement, because OnInitSucceeded
                // re-issues the request with defaults.
                if (this.initTries > 0)
                {
                    cacheInQueue = true;
                    this.Init();
                }
                else
                    DebugDebugger.LogError("[Iron Source] Ads not initialized, call init before make a request.", default(LogColor), default(LogStyle));
                break;

            case States.Initializing:
                DebugDebugger.LogWarning("[Iron Source] Ads initializing in progress, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Ready:
            case States.Idle:
                CacheInterstitialInternal(timeout, placement);
                break;

            case States.Caching:
                DebugDebugger.LogWarning("[Iron Source] Already caching, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Cached:
                DebugDebugger.LogWarning("[Iron Source] Already cached, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Showing:
                DebugDebugger.LogWarning("[Iron Source] Showing interstitial, skipping.", default(LogColor), default(LogStyle));
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void ShowCachedInterstitial(string placement = "")
    {
        // Show cached interstitial
        switch (this.AdsManagerState)
        {
            case States.NotInitialized:
                DebugDebugger.LogError("[Iron Source] Ads not initialized, call init before make a request.", default(LogColor), default(LogStyle));
                break;

            case States.Initializing:
                DebugDebugger.LogWarning("[Iron Source] Ads initializing in progress, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Ready:
            case States.Idle:
                DebugDebugger.LogWarning("[Iron Source] There is no interstitial cached, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Caching:
                DebugDebugger.LogWarning("[Iron Source] The interstitial is caching, skipping.", default(LogColor), default(LogStyle));
                break;

            case States.Cached:
                ShowCacheInterstitialInternal(placement);
                break;

            case States.Showing:
                DebugDebugger.LogWarning("[Iron Source] The interstitial is already showing, skipping.", default(LogColor), default(LogStyle));
                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Neither branch bypasses the state checks. Outside Cached, the else branch reaches
    /// ShowCachedInterstitial, which only logs and skips.
    /// </summary>
    public void ForceShowCachedInterstitial()
    {
        if (this.AdsManagerState == States.Cached && !string.IsNullOrEmpty(LastPlacementCached))
        {
            DebugDebugger.LogError("[Iron Source] Will forcedly show interstitial with placement " + LastPlacementCached, default(LogColor), default(LogStyle));
            this.ShowCachedInterstitial(this.LastPlacementCached);
        }
        else
        {
            DebugDebugger.LogError("[Iron Source] Will show interstitial with no placement", default(LogColor), default(LogStyle));
            this.ShowCachedInterstitial();
        }
    }

    private void CacheInterstitialInternal(float timeout = 0.0f, string placement = "")
    {
        // Set before the library call so that any request arriving while this one loads hits the
        // Caching case and is skipped.
        this.AdsManagerState = States.Caching;
        timeout = Mathf.Clamp(timeout, 0.0f, float.MaxValue);
        this.cacheTime.Start();
        if (timeout != 0.0f)
        {
            this.timeoutCacheCorutine = this.TimeoutCacheCounter(timeout);
            this.StartCoroutine(this.timeoutCacheCorutine);
        }

        // An empty placement leaves LastPlacementCached unchanged.
        if (!string.IsNullOrEmpty(placement))
        {
            LastPlacementCached = placement;
            AdsLibManager.CacheInterstitialWithPlacement(this.gameObject.name, placement);
        }
        else
            AdsLibManager.CacheInterstitial(this.gameObject.name);

        DebugDebugger.LogInfo("[Iron Source] Caching interstitial. The interstitial has placement: " + placement, default(LogColor), default(LogStyle));
    }

    /// <summary>
    /// Does not change the state, which stays Cached until OnInterstitialDisplayed sets Showing.
    /// </summary>
    private void ShowCacheInterstitialInternal(string placement = "")
    {
        if (!string.IsNullOrEmpty(placement))
            AdsLibManager.ShowCachedInterstitialWithPlacement(this.gameObject.name, placement);
        else
            AdsLibManager.ShowCachedInterstitial(this.gameObject.name);
    }

    /// <summary>
    /// After the wait it acts only if the state is still Initializing, so a late timer cannot undo
    /// a result that has already arrived. The timer also drops any queued cache request.
    /// </summary>
    private IEnumerator TimeoutInitCounter(float timeout)
    {
        this.timeoutInitCounting = true;
        yield return new WaitForSeconds(timeout);
        if (this.AdsManagerState == AdsManager.States.Initializing)
        {
            this.AdsManagerState = AdsManager.States.NotInitialized;
            this.initTime.Stop();
            DebugDebugger.LogInfo("[Iron Source] Ads initialized failed: " + this.initTime.Elapsed.TotalSeconds + " seconds of timeout reached.", default(LogColor), default(LogStyle));
            this.initTime.Reset();
            cacheInQueue = false;
            if (this.InitFailed != null)
                this.InitFailed.Invoke(timeout);
        }
        this.timeoutInitCounting = false;
    }

    /// <summary>
    /// Unlike the init counter, it sets Idle without checking the state. It depends on the cache
    /// callbacks stopping it first.
    /// </summary>
    private IEnumerator TimeoutCacheCounter(float timeout)
    {
        this.timeoutCacheCounting = true;
        yield return new WaitForSeconds(timeout);
        this.AdsManagerState = States.Idle;
        this.cacheTime.Reset();
        DebugDebugger.LogInfo("[Iron Source] Caching timeout reached: " + timeout + " seconds.", default(LogColor), default(LogStyle));
        if (this.CachedFailed != null)
            this.CachedFailed.Invoke(timeout);
        this.timeoutCacheCounting = false;
    }

    /// <summary>
    /// Ignored unless the state is Initializing, so a success that arrives after the timeout has
    /// restored NotInitialized is dropped.
    /// </summary>
    public void OnInitSucceeded(string message)
    {
        if (this.AdsManagerState == AdsManager.States.Initializing)
        {
            this.AdsManagerState = States.Ready;
            this.initTime.Stop();
            if (this.timeoutInitCounting)
            {
                this.StopCoroutine(this.timeoutInitCorutine);
                DebugDebugger.LogInfo("[Iron Source] AdsLib initialized in: " + this.initTime.Elapsed.TotalSeconds + " and timeout not reached.", default(LogColor), default(LogStyle));
            }
            else
                DebugDebugger.LogInfo("[Iron Source] AdsLib initialized in: " + this.initTime.Elapsed.TotalSeconds, default(LogColor), default(LogStyle));
            this.initTime.Reset();
            // InitSucceeded listeners run before the queued cache request. If a listener starts
            // caching itself, the queued call finds Caching and is skipped.
            if (this.InitSucceeded != null)
                this.InitSucceeded.Invoke();

            if (cacheInQueue)
            {
                cacheInQueue = false;
                CacheInterstitial();
            }
        }
    }

    /// <summary>
    /// Clears the queued cache and stops the init timer. Listeners receive 0 to show the library
    /// failed rather than the timer.
    /// </summary>
    public void OnInitFailed()
    {
        if (this.AdsManagerState == States.Initializing)
        {
            this.AdsManagerState = States.NotInitialized;
            DebugDebugger.LogInfo("[Iron Source] AdsLib cant initialize. OnInitFailed.", default(LogColor), default(LogStyle));
            this.initTime.Stop();
            this.initTime.Reset();
            cacheInQueue = false;
            if (this.timeoutInitCounting)
                this.StopCoroutine(this.timeoutInitCorutine);
            if (this.InitFailed != null)
                this.InitFailed.Invoke(0.0f);
        }
    }

    public void OnCacheInterstitialSucceeded(string message)
    {
        DebugDebugger.LogInfo("[Iron Source] - Interstitial cached event listened.", default(LogColor), default(LogStyle));
        // Only the Cached state is excluded here. A success arriving after the timeout already set
        // Idle still moves the state to Cached, so listeners can see CachedFailed followed by
        // CacheSucceeded.
        if (this.AdsManagerState != AdsManager.States.Cached)
        {
            this.AdsManagerState = States.Cached;
            this.cacheTime.Stop();
            if (this.timeoutCacheCounting)
            {
                this.StopCoroutine(this.timeoutCacheCorutine);
                DebugDebugger.LogInfo("[Iron Source] Interstitial cached in: " + this.cacheTime.Elapsed.TotalSeconds + " and timeout not reached.", default(LogColor), default(LogStyle));
            }
            else
                DebugDebugger.LogInfo("[Iron Source] Interstitial cached in: " + this.cacheTime.Elapsed.TotalSeconds, default(LogColor), default(LogStyle));
            this.cacheTime.Reset();
            if (this.CacheSucceeded != null)
                this.CacheSucceeded.Invoke();
        }
        else
            DebugDebugger.LogInfo("[Iron Source] - AdManager is not in Cached state.", default(LogColor), default(LogStyle));
    }

    /// <summary>
    /// Has no state guard: it always returns to Idle, stops the timer and passes 0 to CachedFailed
    /// listeners.
    /// </summary>
    public void OnCacheInterstitialFailed(string message)
    {
        this.AdsManagerState = States.Idle;
        DebugDebugger.LogWarning("[Iron Source] Interstitial failed to load.", default(LogColor), default(LogStyle));
        this.cacheTime.Stop();
        this.cacheTime.Reset();
        if (this.timeoutCacheCounting)
            this.StopCoroutine(this.timeoutCacheCorutine);
        LastPlacementCached = string.Empty;
        if (this.CachedFailed != null)
            this.CachedFailed.Invoke(0.0f);
    }

    /// <summary>
    /// Clears the placement, since the cached ad is now used up.
    /// </summary>
    public void OnInterstitialDisplayed(string message)
    {
        this.AdsManagerState = States.Showing;
        DebugDebugger.LogInfo("[Iron Source] Interstitial displayed.", default(LogColor), default(LogStyle));
        LastPlacementCached = string.Empty;
        if (this.OnShown != null)
            this.OnShown.Invoke();
    }

    /// <summary>
    /// Returning to Idle lets the next CacheInterstitial proceed.
    /// </summary>
    public void OnInterstitialDismissed(string message)
    {
        DebugDebugger.LogInfo("[Iron Source] Interstitial dismissed.", default(LogColor), default(LogStyle));
        this.AdsManagerState = States.Idle;
        LastPlacementCached = string.Empty;
        if (this.OnDismissed != null)
            this.OnDismissed.Invoke();
    }

    /// <summary>
    /// Treated like a dismissal, returning to Idle so that caching can start again.
    /// </summary>
    public void OnInterstitialLeftApp(string message)
    {
        DebugDebugger.LogInfo("[Iron Source] Interstitial left app.", default(LogColor), default(LogStyle));
        this.AdsManagerState = States.Idle;
        LastPlacementCached = string.Empty;
        if (this.OnLeftApp != null)
            this.OnLeftApp.Invoke();
    }
}
