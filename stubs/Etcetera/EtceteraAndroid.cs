/*
 * Stand-in for Prime31's Etcetera plugin on Android, its local notifications: scheduling keeps the
 * notification (and logs it) under a new id, which cancelling removes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
    private static readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();
    private static int lastId;

    /// <summary>Returns the notification's id: requestCode, or a new one when it is -1.</summary>
    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
    {
        int id = requestCode != -1 ? requestCode : ++lastId;
        scheduled[id] = title + ": " + subtitle;
        Debug.Log(string.Format("[Etcetera stand-in] notification {0} at {1}: {2}", id, DateTime.Now.AddSeconds(secondsFromNow), scheduled[id]));
        return id;
    }

    public static void cancelNotification(int requestCode)
    {
        scheduled.Remove(requestCode);
    }

    public static void cancelAllNotifications()
    {
        scheduled.Clear();
    }
}
