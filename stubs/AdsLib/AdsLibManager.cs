/*
 * Stand-in for the native ads bridge over ironSource interstitials. As the native side does, it
 * answers by message to the game object named in each call, on the player loop: init succeeds
 * after InitSeconds, an interstitial loads after CacheSeconds, and a shown one is displayed on the
 * next update and dismissed after ShowSeconds (all unscaled time).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdsLibManager
{
    public const float InitSeconds = 0.5f;
    public const float CacheSeconds = 0.5f;
    public const float ShowSeconds = 1f;

    public static void Init(string callbackObject)
    {
        Answer(InitSeconds, callbackObject, "OnInitSucceeded", string.Empty);
    }

    public static void CacheInterstitial(string callbackObject)
    {
        CacheInterstitialWithPlacement(callbackObject, string.Empty);
    }

    public static void CacheInterstitialWithPlacement(string callbackObject, string placement)
    {
        Answer(CacheSeconds, callbackObject, "OnCacheInterstitialSucceeded", placement);
    }

    public static void ShowCachedInterstitial(string callbackObject)
    {
        ShowCachedInterstitialWithPlacement(callbackObject, string.Empty);
    }

    public static void ShowCachedInterstitialWithPlacement(string callbackObject, string placement)
    {
        Debug.Log("[AdsLib stand-in] showing an interstitial, placement " + placement);
        Answer(0f, callbackObject, "OnInterstitialDisplayed", placement);
        Answer(ShowSeconds, callbackObject, "OnInterstitialDismissed", placement);
    }

    /// <summary>Sends the message to the named object when the time has passed, if it is still there.</summary>
    private static void Answer(float seconds, string callbackObject, string method, string message)
    {
        Callbacks.Later(seconds, () =>
        {
            GameObject target = GameObject.Find(callbackObject);
            if (target != null)
                target.SendMessage(method, message);
        });
    }

    /// <summary>The hidden object (made on first use, kept across scenes) whose Update sends the answers.</summary>
    private class Callbacks : MonoBehaviour
    {
        private static Callbacks instance;
        private readonly List<(float due, Action callback)> pending = new List<(float due, Action callback)>();

        internal static void Later(float seconds, Action callback)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[AdsLib]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Callbacks>();
            }
            instance.pending.Add((Time.unscaledTime + seconds, callback));
        }

        private void Update()
        {
            foreach ((float due, Action callback) item in pending.ToArray())
            {
                if (item.due > Time.unscaledTime)
                    continue;
                pending.Remove(item);
                item.callback();
            }
        }
    }
}
