/*
 * Stand-in for the ironSource SDK's agent (IronSource.Agent). After init, a rewarded video is
 * available; showing one opens it, plays it for PlaySeconds of unscaled time and then reports it
 * rewarded and closed, all through IronSourceEvents on the player loop. Pausing is logged.
 */
using UnityEngine;

public class IronSource
{
    /// <summary>How long a rewarded video plays, in unscaled seconds.</summary>
    public const float PlaySeconds = 1f;

    private bool initialized;
    private bool showing;

    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey)
    {
        Debug.Log("[IronSource stand-in] init " + appKey);
        IronSourceCallbacks.Later(0f, () =>
        {
            initialized = true;
            IronSourceEvents.RewardedVideoAvailabilityChanged(true);
        });
    }

    public bool isRewardedVideoAvailable()
    {
        return initialized && !showing;
    }

    public void showRewardedVideo(string placementName = null)
    {
        if (!isRewardedVideoAvailable())
        {
            IronSourceCallbacks.Later(0f, () => IronSourceEvents.RewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        showing = true;
        Debug.Log("[IronSource stand-in] playing a rewarded video, placement " + placementName);
        IronSourceCallbacks.Later(0f, IronSourceEvents.RewardedVideoAdOpened);
        IronSourceCallbacks.Later(PlaySeconds, () =>
        {
            showing = false;
            IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement(placementName ?? string.Empty));
            IronSourceEvents.RewardedVideoAdClosed();
        });
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("[IronSource stand-in] application paused: " + isPaused);
    }
}
