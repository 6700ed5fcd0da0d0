/*
 * Stand-in support for the PlayFab SDK (the game's backend): delivers the answers of PlayFab calls
 * through the engine's player loop, on a later frame, as answers from the network arrive. Its host
 * object is made on first use and again after the world is reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayFab.Internal
{
    internal sealed class PlayFabCallbackRunner : MonoBehaviour
    {
        private static PlayFabCallbackRunner s_instance;
        private readonly List<Action> m_pending = new List<Action>();

        public static void Post(Action callback)
        {
            if (s_instance == null)
            {
                GameObject host = new GameObject("PlayFabCallbacks");
                DontDestroyOnLoad(host);
                s_instance = host.AddComponent<PlayFabCallbackRunner>();
            }
            s_instance.m_pending.Add(callback);
        }

        private void Update()
        {
            Action[] due = m_pending.ToArray();
            m_pending.Clear();
            foreach (Action callback in due)
            {
                try
                {
                    callback();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
