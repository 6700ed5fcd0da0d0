/*
 * Stand-in for the ironSource SDK's native side: the hidden object (made on first use, kept across
 * scenes) whose Update delivers the SDK's events on the player loop once their unscaled delay has
 * passed (0: on the next update).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class IronSourceCallbacks : MonoBehaviour
{
    private static IronSourceCallbacks instance;
    private readonly List<(float due, Action callback)> pending = new List<(float due, Action callback)>();

    internal static void Later(float seconds, Action callback)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("[IronSource]");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<IronSourceCallbacks>();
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
