/*
 * The player's user data as the game saves it: the chosen language, the sound, music, alert and
 * video-sharing settings, push registration, the A/B test group and the tamper flag, raised when
 * a crypted value is found altered.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils;
using UnityEngine;

[DataClass("HSU", 0u, 0u)]
public class HeadSoccerUser : UserData
{
    [Data("Language", 0u, "English")]
    public string Language;

    [Data("MusicEnabled", 0u, true)]
    public bool MusicEnabled;

    [Data("SoundsEnabled", 0u, true)]
    public bool SoundsEnabled;

    [Data("AlertsEnabled", 0u, true)]
    public bool AlertsEnabled;

    [Data("EveryplayEnabled", 0u, true)]
    public bool EveryplayEnabled;

    /// <summary>
    /// The day ("MM/dd/yyyy") videos were last shared.
    /// </summary>
    [Data("EveryplayDate", 0u, "")]
    public string EveryplayDate;

    [Data("EveryplayVideosShared", 0u, 0)]
    public int EveryplayVideosShared;

    [Data("Hacker", 0u, false)]
    public CryptedData<bool> Hacker;

    [Data("RegisteredInElmeNexPushService", 0u, false)]
    public bool RegisteredInElmeNexPushService;

    /// <summary>
    /// The A/B test group; -1 until one is given.
    /// </summary>
    [Data("TestABMode", 0u, -1)]
    public int TestABMode;

    /// <summary>
    /// The device the save was made on, shown when a cloud save conflicts with it.
    /// </summary>
    [Data("DeviceName", 0u, "")]
    public string DeviceName;

    private bool markingHacker;

    protected override void DefaultPostInitWithPropertiesCustom()
    {
        base.DefaultPostInitWithPropertiesCustom();
        DeviceName = SystemInfo.deviceModel;
    }

    public override void MarkHacker()
    {
        if (markingHacker)
            return;
        markingHacker = true;
        Hacker.StoredValue = true;
        markingHacker = false;
    }
}
