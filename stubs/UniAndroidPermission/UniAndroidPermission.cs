/*
 * Stand-in for the Android runtime-permission plugin. Every permission counts as granted: a
 * request is answered on the player loop (the next update) through OnRequestPermissionListResponse
 * with all the asked permissions ("android.permission.X") permitted and none refused, then the
 * request's own callback is called. Like the plugin, an answer goes to each response listener and
 * then drops them (the game subscribes again). Denied is the one switch: empty by default, internal
 * and seen by the test assembly alone, filled by tests only; a permission in it is refused (and may
 * be asked for again).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public static class UniAndroidPermission
{
    public static event Action<List<string>, List<string>> OnRequestPermissionListResponse;

    /// <summary>The permissions the player refuses; set by tests only.</summary>
    internal static readonly HashSet<AndroidPermission> Denied = new HashSet<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission)
    {
        return !Denied.Contains(permission);
    }

    /// <summary>True for a refused permission: it may be asked for again.</summary>
    public static bool ShouldShowRequestPermissionRationale(AndroidPermission permission)
    {
        return Denied.Contains(permission);
    }

    public static void RequestPremissionList(AndroidPermission[] permissions, Action onAllow, Action onDeny)
    {
        List<string> permitted = permissions.Where(IsPermitted).Select(p => "android.permission." + p).ToList();
        List<string> refused = permissions.Where(p => !IsPermitted(p)).Select(p => "android.permission." + p).ToList();
        Answer.Later(() =>
        {
            Delegate[] listeners = OnRequestPermissionListResponse?.GetInvocationList() ?? new Delegate[0];
            OnRequestPermissionListResponse = null;
            foreach (Action<List<string>, List<string>> listener in listeners)
            {
                try
                {
                    listener(permitted, refused);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            (refused.Count == 0 ? onAllow : onDeny)?.Invoke();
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
