/*
 * The remote configuration of the game, downloaded as JSON from the server address and kept in
 * the config save. Its defaults are the offline configuration of a first run: experience tables,
 * ads every third load, the tutorial match off (the server's file turns it on), cloud saves for the important saves, no forced update.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Serializers.Data.Collections;

[DataClass("SDS", 0u, 0u)]
public class ServerDataSave : DataContainer
{
    [Data("versionNumber", 0u, 0)]
    public int versionNumber;

    /// <summary>
    /// Experience needed for each user level, from level 1 (0) up.
    /// </summary>
    [Child("LevelXP")]
    public IntegerList LevelXP;

    /// <summary>
    /// Experience given by each skill level.
    /// </summary>
    [Child("SkillXP")]
    public IntegerList SkillXP;

    /// <summary>
    /// An interstitial every this many loads.
    /// </summary>
    [Data("launchIntersitial", 0u, 3)]
    public int launchIntersitial;

    [Data("InterstitialWaitingTime", 0u, 5f)]
    public float InterstitialWaitingTime;

    [Data("VideoRequestTimeout", 0u, 10f)]
    public float VideoRequestTimeout;

    [Data("TutorialEnabled", 0u, false)]
    public bool TutorialEnabled;

    [Data("CloudEnabled", 0u, true)]
    public bool CloudEnabled;

    [Data("CheckForUpdatesEnabled", 0u, true)]
    public bool CheckForUpdatesEnabled;

    [Data("ForceUpdateEnabled", 0u, false)]
    public bool ForceUpdateEnabled;

    [Data("shouldAvoidAdsToPayingUsers", 0u, true)]
    public bool shouldAvoidAdsToPayingUsers;

    [Data("EnableHeroesButton", 0u, false)]
    public bool EnableHeroesButton;

    [Data("EnableQualityMultiplier", 0u, true)]
    public bool EnableQualityMultiplier;

    [Data("QualityMultiplier", 0u, 0.5f)]
    public float QualityMultiplier;

    [Data("CanDescendCategories", 0u, true)]
    public bool CanDescendCategories;

    [Data("scheduleLocalAlerts", 0u, true)]
    public bool scheduleLocalAlerts;

    /// <summary>
    /// Saves of this severity or lower (0 most urgent .. 5) also go to the cloud.
    /// </summary>
    [Data("CloudSaveSeverity", 0u, 2)]
    public int CloudSaveSeverity;

    [Data("MaxUnsuccessfulCloudSaveThreshold", 0u, 5)]
    public int MaxUnsuccessfulCloudSaveThreshold;

    [Data("PlayfabChunkSize", 0u, 9999)]
    public int PlayfabChunkSize;

    [Data("PlayfabMaxValues", 0u, 10)]
    public int PlayfabMaxValues;

    [Data("userSkillsFileVersion", 0u, 0)]
    public int userSkillsFileVersion;

    [Data("localizationVersion", 0u, 0)]
    public int localizationVersion;

    /// <summary>
    /// Straight losses before the improve-your-skills advice (also its period in matches).
    /// </summary>
    [Data("improveYourSkillsMessage", 0u, 3)]
    public int improveYourSkillsMessage;

    [Data("BRIBERIXAdvertisementVersion", 0u, 0)]
    public int BRIBERIXAdvertisementVersion;

    [Data("BRIBERIXAdvertisingAnalyticsKey", 0u, "")]
    public string BRIBERIXAdvertisingAnalyticsKey;

    [Data("LastProductionVersion", 0u, "")]
    public string LastProductionVersion;

    [Data("googlePlayStoreURL", 0u, "")]
    public string googlePlayStoreURL;

    [Data("googlePlayStoreRateURL", 0u, "")]
    public string googlePlayStoreRateURL;

    [Data("AndroidHeroesURL", 0u, "")]
    public string AndroidHeroesURL;

    [Data("localizationFilesURL", 0u, "")]
    public string localizationFilesURL;

    [Data("userSkillsURL", 0u, "")]
    public string userSkillsURL;

    [Data("aiValuesURL", 0u, "")]
    public string aiValuesURL;

    [Data("facebookLikeURL", 0u, "")]
    public string facebookLikeURL;

    [Data("facebookLikeApp", 0u, "")]
    public string facebookLikeApp;

    [Data("facebookAndroidLikeApp", 0u, "")]
    public string facebookAndroidLikeApp;

    /// <summary>
    /// Team ids, comma separated, whose third kit is hidden.
    /// </summary>
    [Data("HideThirdKits", 0u, "")]
    public string HideThirdKits;

    /// <summary>
    /// The A/B group the server pushes ("" for none).
    /// </summary>
    [Data("testModePushed", 0u, "")]
    public string testModePushed;

    /// <summary>
    /// The event versions, oldest first.
    /// </summary>
    [Child("versions")]
    public List<string> versions;

    public string[] ProductionVersionsList;

    public DataUrls urls;

    /// <summary>
    /// Startup popups; read only right after a download, so not saved.
    /// </summary>
    public List<InformationPopupModel> popupConfig = new List<InformationPopupModel>();

    [Data("ProductionVersionsList", 0u, "")]
    protected string ProductionVersionsStore
    {
        get { return string.Join(",", ProductionVersionsList); }
        set { ProductionVersionsList = string.IsNullOrEmpty(value) ? new string[0] : value.Split(','); }
    }

    [Data("urls", 0u, "")]
    protected string UrlsStore
    {
        get { return DataUrls.ToStringSerialization(urls); }
        set { urls = string.IsNullOrEmpty(value) ? new DataUrls(string.Empty, string.Empty, string.Empty) : DataUrls.FromStringDeserialization(value); }
    }

    protected override void DefaultPostInitWithPropertiesCustom()
    {
        base.DefaultPostInitWithPropertiesCustom();
        if (LevelXP.Count == 0)
            foreach (int xp in new[] { 0, 100, 250, 450, 700, 1000, 1400, 1900, 2500 })
                LevelXP.Add(xp);
        if (SkillXP.Count == 0)
            foreach (int xp in new[] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 })
                SkillXP.Add(xp);
    }
}
