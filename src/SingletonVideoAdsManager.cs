/*
 * Rewarded videos through the ironSource agent. ShowVideo plays one for a zone of the game; when the
 * video ends, onWatched is called if it was rewarded, onNotWatched otherwise (closed early, failed,
 * or no video available). The caller pays the reward.
 */
using System;
using DebugTools;
using ElmeNex.Core.Utils;

/// <summary>
/// A persistent singleton that holds one pending pair of callbacks at a time, so calling ShowVideo
/// again before a video ends replaces the callbacks of the earlier call.
/// </summary>
public class SingletonVideoAdsManager : PersistentSingleton<SingletonVideoAdsManager>
{
    private const string AppKey = "YOUR_IRONSOURCE_APP_KEY";

    /// <summary>Set by the daily reward popup once its reward was doubled by a video.</summary>
    public bool videoWatchedInRewards;

    private bool verbose;
    /// <summary>
    /// Set by the rewarded event and read when the video closes; ShowVideo and Finish reset it so a
    /// reward from an earlier video can't carry over.
    /// </summary>
    private bool rewarded;
    private Action onWatched;
    private Action onNotWatched;

    public bool Initialized { get; private set; }

    public bool IsVideoAvailable
    {
        // Before Init this is false without asking the agent.
        get { return Initialized && IronSource.Agent.isRewardedVideoAvailable(); }
    }

    /// <summary>Starts the agent; verbose logs the video events.</summary>
    public void Init(bool verbose = true)
    {
        // A repeat call returns here, so the handlers are subscribed once and the first verbose
        // setting stays.
        if (Initialized)
        {
            return;
        }
        this.verbose = verbose;
        // The handlers are attached before the agent is started, so they are in place for events
        // it raises once running.
        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAvailabilityChanged;
        IronSourceEvents.onRewardedVideoAdOpenedEvent += OnOpened;
        IronSourceEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
        IronSourceEvents.onRewardedVideoAdClosedEvent += OnClosed;
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnShowFailed;
        IronSource.Agent.init(AppKey);
        Initialized = true;
    }

    public void ShowVideo(VideoRequestZone zone, Action onWatched, Action onNotWatched = null)
    {
        if (!IsVideoAvailable)
        {
            Debugger.LogWarning("[Iron Source] No rewarded video available for " + zone);
            // With no video, onNotWatched runs at once, onWatched never runs, and the callbacks
            // stored by an earlier call stay as they were.
            if (onNotWatched != null)
            {
                onNotWatched();
            }
            return;
        }
        this.onWatched = onWatched;
        this.onNotWatched = onNotWatched;
        rewarded = false;
        IronSource.Agent.showRewardedVideo(zone.ToString());
    }

    private void OnAvailabilityChanged(bool available)
    {
        Log("Rewarded video available: " + available);
    }

    private void OnOpened()
    {
        Log("Rewarded video opened.");
    }

    private void OnRewarded(IronSourcePlacement placement)
    {
        Log("Rewarded video rewarded for " + placement.getPlacementName());
        rewarded = true;
    }

    private void OnClosed()
    {
        Log("Rewarded video closed, rewarded: " + rewarded);
        // Close decides the outcome: if the rewarded event came before it, onWatched runs,
        // otherwise onNotWatched.
        Finish(rewarded);
    }

    private void OnShowFailed(IronSourceError error)
    {
        Debugger.LogWarning("[Iron Source] Rewarded video failed: " + error.getCode() + " " + error.getDescription());
        Finish(false);
    }

    private void Finish(bool watched)
    {
        // The fields are cleared before the callback runs, so a callback that starts another video
        // keeps its new callbacks, and a later close or failure event finds nothing to call.
        Action callback = watched ? onWatched : onNotWatched;
        onWatched = null;
        onNotWatched = null;
        rewarded = false;
        if (callback != null)
        {
            callback();
        }
    }

    private void Log(string message)
    {
        if (verbose)
        {
            Debugger.LogInfo("[Iron Source] " + message);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Handlers are removed only when Init attached them.
        if (Initialized)
        {
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAvailabilityChanged;
            IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnOpened;
            IronSourceEvents.onRewardedVideoAdRewardedEvent -= OnRewarded;
            IronSourceEvents.onRewardedVideoAdClosedEvent -= OnClosed;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnShowFailed;
        }
    }
}
