/*
 * Stand-in for the Android runtime-permission plugin. Every permission counts as granted: a
 * request is answered on the player loop (the next update) through OnRequestPermissionListResponse
 * with all the asked permissions ("android.permission.X") permitted and none refused, then the
 * request's own callback is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class UniAndroidPermission
{
    public static event Action<List<string>, List<string>> OnRequestPermissionListResponse;

    public static bool IsPermitted(AndroidPermission permission)
    {
        return true;
    }

    /// <summary>Never true: no permission is ever refused.</summary>
    public static bool ShouldShowRequestPermissionRationale(AndroidPermission permission)
    {
        return false;
    }

    public static void RequestPremissionList(AndroidPermission[] permissions, Action onAllow, Action onDeny)
    {
        List<string> permitted = permissions.Select(p => "android.permission." + p).ToList();
        Answer.Later(() =>
        {
            OnRequestPermissionListResponse?.Invoke(permitted, new List<string>());
            onAllow?.Invoke();
        });
    }

    /// <summary>The hidden object (made on first use, kept across scenes) whose Update delivers the answers.</summary>
    private class Answer : MonoBehaviour
    {
        private static Answer instance;
        private readonly List<Action> pending = new List<Action>();

        internal static void Later(Action answer)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[UniAndroidPermission]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Answer>();
            }
            instance.pending.Add(answer);
        }

        private void Update()
        {
            Action[] answers = pending.ToArray();
            pending.Clear();
            foreach (Action answer in answers)
                answer();
        }
    }
}
