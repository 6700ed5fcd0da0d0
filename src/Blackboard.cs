using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DebugTools;
using Facebook.Unity;
using ElmeNex.Core.App;
using ElmeNex.Core.App.Config;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Serializers.Playfab.Addons;
using LitJson;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Application = UnityEngine.Application;
using PlayFab;
using SimpleXOREncryption;
using ZipDownloader;
using System.Globalization;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#else
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.Analytics;
#endif

public class Blackboard : PersistentSingleton<Blackboard>
{
    public GoogleAnalyticsLogLevel GoogleAnalyticsLog = GoogleAnalyticsLogLevel.All;

    [SerializeField]
    private ZipDownloader.SimpleZipDownloader _downloader;

    #region Constants

    public const string SkillSpeedElement = "Speed";
    public const string SkillKickElement = "Kick";
    public const string SkillJumpElement = "Jump";
    public const string SkillDashElement = "Dash";
    public const string SkillPowerUpElement = "Power Up";
    #endregion
    [SerializeField]
    private string _CurrentVersion;
    public string CurrentVersion { get { return _CurrentVersion; } }

    public bool RemoteConfigUpToDate;
    public bool MustDownloadLanguageFiles;
    public AndroidPermissionsChecker PermissionsChecker;
    public int LeftPlayerIndex;
    public int RightPlayerIndex;
    public GameType gameType;
	public bool buyingInApp;
	public bool buyingNoAds;
    public enum GameType
    {
        Offline,
        Online,
    }

    public enum GoogleAnalyticsLogLevel
    {
        None,
        MainScreens,
        SectionScreens,
        Interaction,
        Conversion,
        All,
    }

    public enum Scene
    {
        Menu,
        Game,
        PreGame,
        None,
    }

    public int indexTeam;
    public bool matchPlayed;
    public int cpuPlayerSelectedID;
    [HideInInspector, SerializeField]
    private TeamModel userTeam;
    [HideInInspector, SerializeField]
    private PlayerModel userPlayer;
    [HideInInspector, SerializeField]
    private TeamModel opponentTeam;
    [HideInInspector, SerializeField]
    private PlayerModel opponentPlayer;
    [HideInInspector]
    private PlayerModel _editorPlayer;

    //Stadium selected in the UI
    public Sprite selectedStadiumSprite;
    //Promoimage associated with file name in webserver 
    public string PromoImagePath;
    // stadium of the actual Division.
    public AssetData currentDivisionStadium;

    public string cpuPowerUpPrivateName;

    public uint userScore; // user/WE score for current match
    public uint cpuScore; // cpu/THEY score for current match

    /*CHALLENGES SCORES*/
    public int challengeMatch1PlayerScore;
    public int challengeMatch1CpuScore;
    public int challengeMatch2PlayerScore;
    public int challengeMatch2CpuScore;
    public string iOSDeviceTokenForPushRegistration;
    public enum BRIBERIXAdvertisementStates
    {
        UpdatingStrings,
        ReadyToShow,
        Shown
    }
    #region Object Collections
    private GameApp app;
    private PlayfabSerializerBackendAddon playfab; 
    public bool MustShowChallengesPopup;
    public int MustShowChallengesReward;
    public enum GameMode
    {
        Friendly,
        Survival,
        League,
        Tournament,
        None,
        TeamChallenge,
        Division,
        Events,
        Tutorial,
        PVP,
        Practice
    }

    public List<AssetData> headAssets;
    public List<AssetData> hairAssets;
    public List<AssetData> eyeAssets;
    public List<AssetData> mouthAssets;
    public List<AssetData> beardAssets;
    public List<AssetData> nosessets;
    public List<AssetData> maskAssets;
    public List<AssetData> footAssets;
    public List<AssetData> hatAssets;
    public List<AssetData> glassesAssets;

    #endregion

    #region States & Flags
    public bool GameServicesAuthentified;
    public InformationPopupModel startupInfoPopup;
    public string EventVersion;
    [Space(20)]
    public bool deviceSupportsHighQuality = true;
    #endregion

    #region Managers
    public CompetitionManager competitionManager = new CompetitionManager();
    #endregion

    #region Other Variables
    public bool selectingTeam = true;
    public int indexOpponent = 1;
    public int userPlayerSelectedID = 32;
    public string selectedStadiumName = string.Empty;

    private bool savingInProgress;

    public bool playersMoved;

    public string serverURL;
    public bool development;
    #endregion

    #region MenuManager Properties
    public GameMode gameMode = GameMode.None;
    public Scene sceneToLoad = Scene.None;
    #endregion

    #region Asset Previews and Team Selection

    [Serializable]
    public class OnUsesHandlerEvent : UnityEvent { }
    [Serializable]
    public class OnPreviewsHandlerEvent : UnityEvent { }
    [Serializable]
    public class OnUserSkillsUpdatedHandlerEvent : UnityEvent { }

    public OnUsesHandlerEvent OnUsesModified = new OnUsesHandlerEvent();
    public OnPreviewsHandlerEvent OnPreviewsModified = new OnPreviewsHandlerEvent();
    public OnUserSkillsUpdatedHandlerEvent OnUserSkillsUpdated = new OnUserSkillsUpdatedHandlerEvent();

    public DatagameModel Datagame = new DatagameModel();

    #region Properties
    public int UserKit
    {
        get { return slot.UserEquipation.ContainsKey(this.UserTeam.ID) ? slot.UserEquipation[this.UserTeam.ID] : 0; }
        set
        {
            slot.UserEquipation[this.UserTeam.ID] = value;
            if (OnUserKitChanged != null) { OnUserKitChanged(); }
        }
    }
    public int OpponentKit
    {
        get { return slot.CpuEquipation.ContainsKey(this.OpponentTeam.ID) ? slot.CpuEquipation[this.OpponentTeam.ID] : 0; }
        set
        {
            slot.CpuEquipation[this.OpponentTeam.ID] = value;
            if (OnOpponentKitChanged != null) { OnOpponentKitChanged(); }
        }
    }
    #endregion
    #endregion

    public HeadSoccerSlot slot { get; private set; }
    public HeadSoccerUser user { get; private set; }
    public HeadSoccerConfig config { get; private set; }
    #region Events and EventHandlers
    public delegate void OnTeamChangedHandler();
    public event OnTeamChangedHandler OnUserTeamChanged;
    public event OnTeamChangedHandler OnOpponentTeamChanged;
    public delegate void OnPrePlayerhangedHandler();
    public delegate void OnPlayerhangedHandler();
    public event OnPrePlayerhangedHandler OnPreUserPlayerChanged;
    public event OnPlayerhangedHandler OnUserPlayerChanged;
    public event OnPlayerhangedHandler OnOpponentPlayerChanged;
    public delegate void OnPlayerKitChangedHandler();
    public event OnPlayerKitChangedHandler OnUserKitChanged;
    public event OnPlayerKitChangedHandler OnOpponentKitChanged;
    public delegate void UpdateLevel();
    public event UpdateLevel OnUpdateLevel;

    #endregion
    [HideInInspector]
    public TeamModel UserTeam
    {
        get
        {
            return this.userTeam;
        }
        set
        {
            this.userTeam = value;
            if (OnUserTeamChanged != null)
            {
                OnUserTeamChanged();
            }
        }
    }

    [HideInInspector]
    public PlayerModel UserPlayer
    {
        get
        {
            return this.userPlayer;
        }
        set
        {
            if(OnPreUserPlayerChanged != null)
            {
                OnPreUserPlayerChanged();
            }
            Debugger.LogWarning(string.Format("Set user player to: {0} of team: {1}", value.Name, value.TeamId));
            this.userPlayer = value;
            if (this.gameMode == GameMode.League && slot.CurrentLeague.Active)
            {
                slot.CurrentLeague.UserPlayer = value;
                slot.CurrentLeague.PlayerNumber = value.Number;
            }
            if (this.gameMode == GameMode.Tournament && slot.CurrentTournament.Active)
            {
                slot.CurrentTournament.UserPlayer = value;
                slot.CurrentTournament.PlayerNumber = value.Number;
            }
            if (OnUserPlayerChanged != null)
            {
                OnUserPlayerChanged();
            }
        }
    }

    [HideInInspector]
    public TeamModel OpponentTeam
    {
        get
        {
            return this.opponentTeam;
        }
        set
        {
            this.opponentTeam = value;
            indexOpponent = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.IndexOf(value);
            if (OnOpponentTeamChanged != null)
            {
                OnOpponentTeamChanged();
            }
        }
    }

    [HideInInspector]
    public PlayerModel OpponentPlayer
    {
        get
        {
            return this.opponentPlayer;
        }
        set
        {
            this.opponentPlayer = value;
            if (OnOpponentPlayerChanged != null)
            {
                OnOpponentPlayerChanged();
            }
        }
    }

    [HideInInspector]
    public PlayerModel EditorPlayer
    {
        get
        {
            return _editorPlayer;
        }
        set
        {
            _editorPlayer = value;
            slot.EditorPlayerStore = new PlayerModelStore(_editorPlayer);
            FillEditorPlayerInventory();
        }
    }

    public Dictionary<string, string> userPowerUpEntry
    {
        get { return Constants.powerUpsDictionary.First(powerup => powerup["id"].Equals(slot.SelectedPowerup.ToString("D2"))); }
    }

    private string DatagameFileName
    {
        get
        {
            return string.Format("datagame_{0}_{1}", EventVersion, Locale);
        }
    }

    private string EventVersionFilename
    {
        get
        {
            return string.Format("{0}_{1}", EventVersion, Locale);
        }
    }

    public string Locale
    {
        get
        {
            string locale;
            switch (user.Language)
            {
                case "Spanish":
                    locale = "es";
                    break;
                case "French":
                    locale = "fr";
                    break;
                case "Italian":
                    locale = "it";
                    break;
                case "Japanese":
                    locale = "jp";
                    break;
                case "Korean":
                    locale = "ko";
                    break;
                case "Chinese":
                    locale = "zh";
                    break;
                case "Portugues":
                    locale = "pt";
                    break;
                case "German":
                    locale = "de";
                    break;
                case "Russian":
                    locale = "ru";
                    break;
                case "Arabic":
                    locale = "ar";
                    break;
                case "Hebrew":
                    locale = "he";
                    break;
                default:
                    locale = "en";
                    break;
            }
            return locale;
        }
    }

    #region MonoBehaviour Lifecycle
#if !UNITY_EDITOR
    void OnApplicationPause(bool pauseStatus)
    {
        IronSource.Agent.onApplicationPause(pauseStatus);
        if (!pauseStatus)
        {
            InternetManager.Instance.CheckInternetConnectionAsync();
        }
    }
#endif
    void Awake()
    {
        Debugger.LogInfo("Initializing Blackboard...");
        WindowManager.Instance.OnPostUnloadDaemonCicleFinish += OnPostUnloadDaemonCicleFinish;
        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        Debugger.Init(true, Debug.isDebugBuild, false);
        HeadSoccerDatabaseManager.Instance.Init();

        AwakeActions();

    }

    void SceneManagerOnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode loadSceneMode)
    {
        Debugger.LogInfo("[APC] - Level loaded: "+scene.buildIndex);
        if(scene.buildIndex==1)
        {
            WindowManager.Instance.NavigateTo(WindowId.AdsLoader);
        }
        if(scene.buildIndex==2)
        {
            WindowManager.Instance.NavigateTo(WindowId.LoaderScene);
        }
        if(scene.buildIndex==3)
        {
            StartCoroutine(SelectProperWindowMenuScene());
        }
        if(scene.buildIndex==4)
        {
			Debugger.LogWarning(WindowManager.Instance.CurrentWindow.WindowId.ToString());
            WindowManager.Instance.NavigateTo(WindowId.MatchGUI);
            GameManager.Instance.GetWindowViewConfigurator();
        }
    }

    private void OnAppReady()
    {
        config = app.AppConfig as HeadSoccerConfig;
        DoPlayfabEventsSubscription();

        if (config.ShouldHasSave && config.CloudSavePermission)
        {
            app.RequestLoadGame(new Dictionary<string, object>()
            {
                {"ActivateSerializerA", true},
                {"ActivateSerializerB", true},
            });
        }
        else
        {
            app.RequestLoadGame(new Dictionary<string, object>()
            {
                {"ActivateSerializerA", true},
                {"ActivateSerializerB", false},
            });
        }
    }

    private void OnLoadReady(bool loaded)
    {
        if (loaded)
        {
            OnNew();
        }
        else
        {
            if (FileUtils.Exists("HeadSoccer", "dat"))
            {
                FileUtils.Delete("HeadSoccer", "dat");
                if (config.ShouldHasSave && config.CloudSavePermission)
                {
                    app.RequestLoadGame(new Dictionary<string, object>()
                    {
                        {"ActivateSerializerA", true},
                        {"ActivateSerializerB", true},
                    });
                }
                else
                {
                    app.RequestLoadGame(new Dictionary<string, object>()
                    {
                        {"ActivateSerializerA", true},
                        {"ActivateSerializerB", false},
                    });
                }
            }
            else
            {
                app.RequestNewGame(new Dictionary<string, object>()
                {
                    {"ActivateSerializerA", true},
                    {"ActivateSerializerB", false},
                });
            }
        }
    }
    protected IEnumerator CheckAndroidPermissions()
    {
        PermissionsChecker.RequestPermissions();

        // Check the request result
        yield return new WaitUntil(() => PermissionsChecker.PermissionRequestResult != AndroidPermissionsAction.None);
        Debugger.LogInfo("[ANDROIDPERMISSION] - Permission result resolved to " + PermissionsChecker.PermissionRequestResult);
        switch (PermissionsChecker.PermissionRequestResult)
        {
            case AndroidPermissionsAction.Repeat:
                ShowAndroidPermissionsPopup();
                break;
            case AndroidPermissionsAction.ShowInstructions:
                ShowAndroidPermissionsPopup();
                break;
            case AndroidPermissionsAction.AccessGranted:
                AwakeActions();
                break;
            default:
                Debugger.LogWarning("[ANDROIDPERMISSION] - Unhandled case... " + PermissionsChecker.PermissionRequestResult);
                break;
        }
    }

    private bool AccessGranted()
    {
        if (PermissionsChecker == null)
        {
            PermissionsChecker = GetComponentInChildren<AndroidPermissionsChecker>();
        }
        if (PermissionsChecker == null)
        {
            Debugger.LogError("Permission checker not found in Blackboard's hierarchy. The game won't start up...");
            return false;
        }
        PermissionsChecker.PermissionRequestResult = AndroidPermissionsAction.None;

        // If we have permissions granted, we can go to AwakeActions ()
        bool permissionsGranted = PermissionsChecker.MandatoryPermissionsToRequest.All(permission => PermissionsChecker.Helper.IsGranted(permission));
        if (!permissionsGranted)
        {
            return false;
        }

        PermissionsChecker.PermissionRequestResult = AndroidPermissionsAction.AccessGranted;
        return true;
    }

    private void ShowAndroidPermissionsPopup()
    {
        WindowManager.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.AndroidPermissions, new List<object>() { Application.productName + " needs permission to save your game progress. If you have previously selected ‘Always Deny’ you must accept it through System Preferences -> Applications -> HS Russia." }));
    }
    public void AskAgainForPermissions()
    {
        Debugger.LogInfo("[ANDROIDPERMISSION] - Asking again for Android permissions...");
        PermissionsChecker.PermissionRequestResult = AndroidPermissionsAction.None;
        StartCoroutine(CheckAndroidPermissions());
    }
    protected void AwakeActions()
    {
        Debugger.LogInfo("Initalizing Internet Manager...");
        InternetManager.Instance.InternetOrSystemTimeFetched += InternetOrSystemTimeFetched;
        InternetManager.Instance.InternetOnline += InternetOnline;
        InternetManager.Instance.CheckInternetConnectionAsync();
        if (GameApp.IsInstanceValid)
        {
            app = GameApp.Instance;
            app.OnAppReadyEvent.AddListener(OnAppReady);
            app.OnGameLoadedEvent.AddListener(OnLoadReady);
            app.OnGameNewEvent.AddListener(OnNew);
            app.OnHackerEvent.AddListener(OnHacked);
            app.OnGameSavedEvent.AddListener(DidSaveProgress);
        }
        UserTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID("BRA");
        SetDefaultPlayer(false);
        OpponentTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID("ARG");
        SetDefaultPlayer(true);
        if (_downloader != null)
        {
            _downloader.OnSuccess += DownloaderOnOnSuccess;
            _downloader.OnError += DownloaderOnOnError;
        }
        StartCoroutine(InitOurStuff());
    }

    private void DownloaderOnOnError(SimpleZipDownloader.ErrorCode code)
    {
        Debugger.LogError(string.Format("Unable to download assets: {0}", code.ToString()));
        switch (code)
        {
            case SimpleZipDownloader.ErrorCode.WrongUrlError:
                break;
            case SimpleZipDownloader.ErrorCode.RequestError:
                break;
            case SimpleZipDownloader.ErrorCode.DiskSpaceError:
                break;
            case SimpleZipDownloader.ErrorCode.UnzipError:
                break;
            case SimpleZipDownloader.ErrorCode.TimeoutError:
                break;
            default:
                throw new ArgumentOutOfRangeException("code", code, null);
        }
    }

    private void DownloaderOnOnSuccess()
    {
        Debugger.LogInfo("Assets successfully downloaded.");
        Debugger.LogInfo("Initializing event manager...");
        SagaEventsManager.Instance.Init();
    }

    public void WillSaveProgress()
    {
        savingInProgress = true;
    }

    public void DidSaveProgress(bool sucess)
    {
        savingInProgress = false;
    }

    public void UpdateLevelEvent()
    {
        if (OnUpdateLevel != null)
        {
            OnUpdateLevel();
        }
    }

    void OnPostUnloadDaemonCicleFinish()
    {
        if (WindowManager.Instance.CurrentWindow.WindowId == WindowId.PlayerConfiguration
            || WindowManager.Instance.CurrentWindow.WindowId == WindowId.ScoreMenu
            || WindowManager.Instance.CurrentWindow.WindowId == WindowId.ScoreMenuTeamChallenge)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    public void OnNew()
    {
        user = app.UserMgr.GetCurrentUser as HeadSoccerUser;
        slot = user.GetCurrentSlot<HeadSoccerSlot>();
        slot.UpdateChallenges();
        HandleLanguages();
        SingletonCurrencyManager.Instance.UpdateDisplays();
        UpdateLevelEvent();
        UpdateInventory();

        CacheGlobalInventory();
        AddEditedPlayers();
        Debugger.LogInfo("Initializing Division Manager...");
        DivisionManager.Instance.Init();
        Debugger.LogInfo("Initialized Division Manager...");
        slot.LastLevel = slot.UserLevel;
        AddPlayersOfBothGenders();
        GetFreePowerups();
    }

    void CacheGlobalInventory()
    {
        foreach (InventoryItem item in Blackboard.Instance.slot.GlobalInventory.Items())
        {
        }
    }

    public void RefundSpentMoneyInDescentUpgradedPlayers()
    {
        int totalQuantityRefund = 0;
        List<PlayerModelDynamic> playersToDelete = new List<PlayerModelDynamic>();
        foreach (PlayerModelDynamic playerDynamic in slot.PlayerModelDynamicList)
        {
            if (playerDynamic.ID >= 0)
            {
                PlayerModel playerTemplate = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetPlayer(playerDynamic.ID);
                if (playerTemplate != null)
                {
                    TeamModel playerTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(playerTemplate.TeamId);
                    if (playerTeam.Division > 1)
                    {
                        totalQuantityRefund += playerDynamic.UserSkills.UpgradesCost;
                        playersToDelete.Add(playerDynamic);
                    }
                }
                else
                {
                    totalQuantityRefund += playerDynamic.UserSkills.UpgradesCost;
                    playersToDelete.Add(playerDynamic);
                }
            }
        }

        if (playersToDelete.Count > 0)
        {
            string textBody = Localization.Get("MULTIPLEPLAYERSLEFTLALIGA");
            WindowViewConfiguration config = new WindowViewConfiguration(
                new List<object>()
                {
                    Localization.Get("ROSTERSUPDATE"),
                    textBody,
                    totalQuantityRefund.ToString(),
                    "Sprites/Coins3",
                    "Sounds/FX_Menu_Button_Coins",
                    false
                });
            WindowManager.Instance.NavigateTo(WindowId.DefaultRewardPopup, config);

            foreach (PlayerModelDynamic playerToDelete in playersToDelete)
            {
                slot.PlayerModelDynamicList.Remove(playerToDelete);
            }
        }
    }

    public bool FreeSkillsRemaining(string skill)
    {
        List<Tag> inventoryTags = new List<Tag>()
        {
            new Tag("Type", "Inventory"),
            new Tag("Category", "Skill"),
            new Tag("Element", skill),
        };
        return slot.SkillsInventory.GetItem(inventoryTags) != null;
    }

    public void AddFreeSkills(string skillElement, int freeUnits)
    {
        if (slot.SkillsInventory == null)
        {
            slot.SkillsInventory = new Inventory();
        }

        List<Tag> inventoryTags = new List<Tag>()
        {
            new Tag("Type", "Inventory"),
            new Tag("Category", "Skill"),
            new Tag("Element", skillElement),
        };
        InventoryItem item = InventoryManager.Instance.Database.GetItem(new InventoryItemID(inventoryTags));
        slot.SkillsInventory.AddItem(item, freeUnits);
    }

    public void ConsumeFreeSkill(string skillElement)
    {
        List<Tag> inventoryTags = new List<Tag>()
        {
            new Tag("Type", "Inventory"),
            new Tag("Category", "Skill"),
            new Tag("Element", skillElement),
        };
        InventoryItemDynamic item = slot.SkillsInventory.GetItem(inventoryTags);
        item.Consume();
        if (item.Quantity() == 0)
        {
            slot.SkillsInventory.RemoveItem(item.GetInventoryItemID());
        }
    }

    void UpdateInventory()
    {
        if (slot.GlobalInventory.Length == 0)
        {
            IEnumerable<InventoryItem> itemsDefaultEquippedInBothCostumes = InventoryManager.Instance.Database.Items.Where(i => i.buyPrice.tier == PriceTags.BuyableWithMoney.PREMIUM &&
                !i.InventoryItemId.Contains("Variation", "Happy") &&
                !i.InventoryItemId.Contains("Variation", "Angry") &&
                !i.InventoryItemId.Contains("Variation", "Mouth") &&
                !i.InventoryItemId.Contains("Variation", "Open"));

            foreach (InventoryItem itemDefaultInBothCostumes in itemsDefaultEquippedInBothCostumes)
            {
                if (slot.GlobalInventory.HasItem(itemDefaultInBothCostumes.administrationId))
                {
                    continue;
                }

                InventoryItemDynamic item = new InventoryItemDynamic(itemDefaultInBothCostumes.InventoryItemId, itemDefaultInBothCostumes.administrationId, InventoryItem.States.Available, itemDefaultInBothCostumes.units);
                slot.GlobalInventory.ForceAddItem(item);
            }
        }
    }

    void AddEditedPlayers()
    {

        foreach (PlayerModelDynamicParts player in slot.PlayerModelDynamicPartsList)
        {
            TeamModel actualTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(t => t.ID == player.TeamID).ToList()[0];
            if (actualTeam.Division > 1)
            {
                TeamModel briberixTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.FirstOrDefault(t => t.ID == "BRIBERIX");
                if (briberixTeam != null)
                {
                    playersMoved = true;
                    actualTeam.RemovePlayer(player.ID);
                    briberixTeam.AddPlayer(player.ToPlayerModel(), true);
                    player.TeamID = briberixTeam.ID;
                }
                else
                {
                    Debugger.LogWarning("BRIBERIX team don't found in database. Edited player won't be moved from " + player.TeamID + " tp AlleRo team after descend.");
                }
            }
            else
            {
                if (!actualTeam.Contains(player.ID))
                {
                    actualTeam.AddPlayer(player.ToPlayerModel(), true);
                }

                // Set the first edited player as current edition player
                if (player.TeamID != "BRIBERIX" && EditorPlayer == null)
                {
                    EditorPlayer = player.ToPlayerModel();
                }
            }
        }
    }

    //Adds edited player to current inventory database with owner ownly=equipped
    private void AddPlayersOfBothGenders()
    {
        PlayerModelDynamicParts maleEdited = slot.PlayerModelDynamicPartsList.FirstOrDefault(male => male.Gender == GenderType.Male && !male.IsPlaceholder);
        if (maleEdited == null)
        {
            PlayerModel player = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, slot.GlobalInventory, "BRIBERIX", GenderType.Male);
            player.ID = slot.PlayerModelDynamicPartsList.Count > 0 ? slot.PlayerModelDynamicPartsList.Last()?.ID ?? 0 : 0;
            player.ID--;
            PlayerModelDynamicParts playerDynamic = player.ToPlayerModelDynamicParts();
            foreach (InventoryItem itemInUsePlayer in player.Inventory.Items())
            {
                InventoryItemDynamic itemEdited = new InventoryItemDynamic(itemInUsePlayer.InventoryItemId, itemInUsePlayer.administrationId, InventoryItem.States.Equipped, itemInUsePlayer.units);
                playerDynamic.InventoryItems.Add(itemEdited);
            }
            slot.PlayerModelDynamicPartsList.Add(playerDynamic);
            HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(player.TeamId).AddPlayer(player);
        }
        else
        {
            TeamModel team = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(maleEdited.TeamID);
            if (!team.Contains(maleEdited.ID))
            {
                team.AddPlayer(maleEdited.ToPlayerModel(), false);
            }
        }

        PlayerModelDynamicParts femaleEdited = slot.PlayerModelDynamicPartsList.FirstOrDefault(female => female.Gender == GenderType.Female && !female.IsPlaceholder);
        if (femaleEdited == null)
        {
            PlayerModel player = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, slot.GlobalInventory, "BRIBERIX", GenderType.Female);
            player.ID = slot.PlayerModelDynamicPartsList.Count > 0 ? slot.PlayerModelDynamicPartsList.Last()?.ID ?? 0 : 0;
            player.ID--;
            PlayerModelDynamicParts playerDynamic = player.ToPlayerModelDynamicParts();
            foreach (InventoryItem itemInUsePlayer in player.Inventory.Items())
            {
                InventoryItemDynamic itemEdited = new InventoryItemDynamic(itemInUsePlayer.InventoryItemId, itemInUsePlayer.administrationId, InventoryItem.States.Equipped, itemInUsePlayer.units);
                playerDynamic.InventoryItems.Add(itemEdited);
            }
            slot.PlayerModelDynamicPartsList.Add(playerDynamic);
            HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(player.TeamId).AddPlayer(player);
        }
        else
        {
            TeamModel team = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(femaleEdited.TeamID);
            if (!team.Contains(femaleEdited.ID))
            {
                team.AddPlayer(femaleEdited.ToPlayerModel(), false);
            }
        }

        if (maleEdited != null || femaleEdited != null)
        {
            Save(-1);
        }
    }
    void FillEditorPlayerInventory()
    {
        //This will get triggered both with the created players and the edited ones (which have actually already been added to inventory, but doesn't matter)
        PlayerModelDynamicParts editedPlayer = slot.PlayerModelDynamicPartsList.FirstOrDefault(player => player.ID == _editorPlayer.ID);
        if (editedPlayer == null)
        {
            PlayerModelDynamicParts playerDynamic = new PlayerModelDynamicParts(_editorPlayer.Name, _editorPlayer.ID, _editorPlayer.Gender, _editorPlayer.Skin, _editorPlayer.TeamId, _editorPlayer.UserSkills, _editorPlayer.Parts, _editorPlayer.IsPlaceholder, _editorPlayer.GoalKeeper, _editorPlayer.Star);

            AssetData hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Hair");
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Color", hairAsset.AssetId.Variations[0])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

            hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Head");
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Color", hairAsset.AssetId.Variations[0])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

            hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Eye" && p.assetID.Variations.Contains("Normal"));
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Variation", hairAsset.AssetId.Variations[0]),
                        new Tag("Color", hairAsset.AssetId.Variations[1])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

            hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Beard");
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Color", hairAsset.AssetId.Variations[0])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

            hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Mouth" && p.assetID.Variations.Contains("Normal"));
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Variation", hairAsset.AssetId.Variations[0])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

            hairAsset = playerDynamic.Parts.FirstOrDefault(p => p.AssetId.Category == "Nose");
            if (hairAsset != null)
            {
                InventoryItem hairInventoryItem = InventoryManager.Instance.Database.GetItemWithResourcePath(hairAsset.ResourcePath);
                if (hairInventoryItem == null)
                {
                    List<Tag> hairInventoryTags = new List<Tag>()
                    {
                        new Tag("Zone", "Inventory"),
                        new Tag("Type", hairAsset.AssetId.Type),
                        new Tag("Category", "Body"),
                        new Tag("Subcategory", hairAsset.AssetId.Category),
                        new Tag("Element", hairAsset.assetID.Element),
                        new Tag("Color", hairAsset.AssetId.Variations[0])
                    };
                    hairInventoryItem = InventoryManager.Instance.Database.GetItem(new InventoryItemID(hairInventoryTags));
                    if (hairInventoryItem != null)
                    {
                        _editorPlayer.Inventory.AddItem(hairInventoryItem);
                    }
                }
                else
                {
                    _editorPlayer.Inventory.AddItem(hairInventoryItem);
                }
            }

			foreach (InventoryItem itemInUsePlayer in _editorPlayer.Inventory.Items())
            {
                InventoryItemDynamic itemEdited = new InventoryItemDynamic(itemInUsePlayer.InventoryItemId, itemInUsePlayer.administrationId, InventoryItem.States.Equipped, itemInUsePlayer.units);
                playerDynamic.InventoryItems.Add(itemEdited);
            }
            slot.PlayerModelDynamicPartsList.Add(playerDynamic);

            _editorPlayer = playerDynamic.ToPlayerModel();
        }
        else
        {
            _editorPlayer = editedPlayer.ToPlayerModel();
        }
    }

    void GetFreePowerups()
    {
        InventoryItemID freeSkillPrivateName = new InventoryItemID(new List<Tag>() {
            new Tag("Type", "Inventory"),
            new Tag("Category", SkillPowerUpElement)
        });

        List<InventoryItem> items = InventoryManager.Instance.Database.GetCompatibleItems(freeSkillPrivateName);
        foreach (InventoryItem freeItem in items)
        {
            InventoryItemDynamic alreadyHasIt = new InventoryItemDynamic(freeItem.inventoryItemID.Tags, freeItem.state, 1);
            if (!slot.GlobalInventory.HasItem(alreadyHasIt))
            {
                slot.GlobalInventory.AddItem(freeItem, 2);

                var analyticsCurrency = SingletonAnalyticsManager.resourceCurrency.mainCurrency;
                if (freeItem.buyPrice.currency == Currency.PREMIUM)
                {
                    analyticsCurrency = SingletonAnalyticsManager.resourceCurrency.premiumCurrency;
                }
                SingletonAnalyticsManager.Instance.ResourcePowerAsAReward(analyticsCurrency, freeItem.name, 2);
            }
        }
    }

    public void DoPlayfabEventsSubscription()
    {
        if (playfab == null)
        {
            Debugger.LogVerbose("[PLAYFAB] Caching Playfab instance...");
            playfab = GameApp.Instance.GetAddon<IBackendAddon>("Playfab") as PlayfabSerializerBackendAddon;
        }

        if (playfab != null)
        {
            Debugger.LogVerbose("[PLAYFAB] Intance cached. Subscribing...");
            playfab.PlayfabHelper.OnSetSlotEvent.AddListener(OnCloudSaveSuccessfull);
            playfab.PlayfabHelper.OnSlotErrorEvent.AddListener(OnCloudSaveFailure);
        }
    }

    private void DoPlayfabEventsUnsubscription()
    {
        if (playfab != null)
        {
            playfab.PlayfabHelper.OnSetSlotEvent.RemoveListener(OnCloudSaveSuccessfull);
            playfab.PlayfabHelper.OnSlotErrorEvent.RemoveListener(OnCloudSaveFailure);
        }
    }

    public void OnCloudSaveSuccessfull()
    {
        RemoteSaveSuccess();
        CheckCloudSaveConflictStatus();
        SingletonAnalyticsManager.Instance.DesignCloudSave(true);
    }

    public void OnCloudSaveFailure(string error)
    {
        RemoteSaveFail();
        SingletonAnalyticsManager.Instance.DesignCloudSave(false);
    }

    void CheckCloudSaveConflictStatus()
    {
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = new List<string>()
            {
                "Data0"
            }
        };
        PlayFabClientAPI.GetUserData(request, success =>
        {
            if (success.Data.ContainsKey("Data0"))
            {
                var localInfo = (GameApp.Instance.AppConfig as SaveGameAppConfig).InstallID;
                var remoteInfo = success.Data["Data0"].Value.Split('&')[0];
                config.HaveConflict = !localInfo.Equals(remoteInfo);
            }
            else
            {
                config.HaveConflict = false;
            }
        }, error =>
        {
            config.HaveConflict = true;
        });
    }

    void OnHacked()
    {
        //Log Hacker
        SingletonAnalyticsManager.Instance.DesignHacker("MemoryHack");
    }

    void OnDisable()
    {
        if (InternetManager.IsInstanceValid)
        {
            InternetManager.Instance.InternetOrSystemTimeFetched -= InternetOrSystemTimeFetched;
            InternetManager.Instance.InternetOnline -= InternetOnline;
        }
    }

    protected override void OnDestroy()
    {
        DoPlayfabEventsUnsubscription();
        SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        if (InternetManager.IsInstanceValid)
        {
            InternetManager.Instance.InternetOrSystemTimeFetched -= InternetOrSystemTimeFetched;
            InternetManager.Instance.InternetOnline -= InternetOnline;
        }

        if (GameApp.IsInstanceValid)
        {
            app.OnGameLoadedEvent.RemoveListener(OnLoadReady);
            app.OnAppReadyEvent.RemoveListener(OnAppReady);
            app.OnGameNewEvent.RemoveListener(OnNew);
            app.OnHackerEvent.RemoveListener(OnHacked);
        }

        if (_downloader != null)
        {
            _downloader.OnSuccess -= DownloaderOnOnSuccess;
            _downloader.OnError -= DownloaderOnOnError;
        }

        if (WindowManager.IsInstanceValid)
        {
            WindowManager.Instance.OnPostUnloadDaemonCicleFinish -= OnPostUnloadDaemonCicleFinish;
        }

        base.OnDestroy();
    }
    #endregion

    #region Selections
    public void SelectNextValidSortedTeam(bool opponent, bool next, int[] Divisions)
    {
        NextValidTeam(opponent, next, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(t => Divisions.Contains(t.Division)).OrderByDescending(t => t.UserTeamAverage).ToList());
    }

    public void SelectNextValidTeam(bool opponent, bool next, int[] Divisions)
    {
        NextValidTeam(opponent, next, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(t => Divisions.Contains(t.Division)).ToList());
    }

    public void SelectNextValidTeam(bool opponent, bool next, int Division)
    {
        NextValidTeam(opponent, next, HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(t => t.Division == Division).ToList());
    }

    void NextValidTeam(bool opponent, bool next, List<TeamModel> selectableTeams)
    {
        if (opponent)
        {
            int repeatedIndex = selectableTeams.IndexOf(OpponentTeam);
            if (next)
            {
                OpponentTeam = selectableTeams[HeadSoccerDatabaseTools.GetRepeatedIndex(selectableTeams, repeatedIndex, 1)];
            }
            else
            {
                OpponentTeam = selectableTeams[HeadSoccerDatabaseTools.GetRepeatedIndex(selectableTeams, repeatedIndex, -1)];
            }
        }
        else
        {
            int repeatedIndex = selectableTeams.IndexOf(UserTeam);
            if (next)
            {
                UserTeam = selectableTeams[HeadSoccerDatabaseTools.GetRepeatedIndex(selectableTeams, repeatedIndex, 1)];
            }
            else
            {
                UserTeam = selectableTeams[HeadSoccerDatabaseTools.GetRepeatedIndex(selectableTeams, repeatedIndex, -1)];
            }
        }

        SetDefaultPlayer(opponent);
    }

    public void SetDefaultPlayer(bool opponent)
    {
        if (opponent)
        {
            OpponentPlayer = opponentTeam.SelectRandomStarPlayer();
        }
        else
        {
            PlayerModel player = EditedPlayerInTeam(userTeam.ID);
            if (player != null)
            {
                UserPlayer = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(userTeam.ID).Players.First(p => p.ID == player.ID);
            }
            else if (userTeam.ID == "BRIBERIX" && userTeam.Players.Count == 0)
            {
                PlayerModelDynamicParts playerEdited = slot.PlayerModelDynamicPartsList.FirstOrDefault(p => p.TeamID == "BRIBERIX");
                if (playerEdited != null)
                {
                    UserPlayer = playerEdited.ToPlayerModel();
                }
            }
            else
            {
                UserPlayer = userTeam.SelectRandomStarPlayer();
            }
        }
    }

    PlayerModel EditedPlayerInTeam(string teamID)
    {
        PlayerModel playerFound = null;
        if (slot != null)
        {
            foreach (PlayerModelDynamicParts player in slot.PlayerModelDynamicPartsList)
            {
                if (player.TeamID == teamID)
                {
                    playerFound = player.ToPlayerModel();
                }
            }
        }

        return playerFound;
    }

    public void SelectNextPlayer(bool opponent, bool next, bool editedPlayers)
    {
        if (opponent)
        {
            int repeatedIndex = OpponentTeam.Players.IndexOf(OpponentPlayer);
            if (next)
            {
                OpponentPlayer = OpponentTeam.Players[HeadSoccerDatabaseTools.GetRepeatedIndex(OpponentTeam.Players, repeatedIndex, 1)];
            }
            else
            {
                OpponentPlayer = OpponentTeam.Players[HeadSoccerDatabaseTools.GetRepeatedIndex(OpponentTeam.Players, repeatedIndex, -1)];
            }
        }
        else if (editedPlayers)
        {
            int repeatedIndex = -1;
            List<PlayerModelDynamicParts> players = slot.PlayerModelDynamicPartsList.Where(player => player.TeamID != "BRIBERIX").ToList();
            for (int index = 0; index < players.Count; index++)
            {
                if (players[index].ID == UserPlayer.ID)
                {
                    repeatedIndex = index;
                }
            }

            if (players.Count == 0)
            {
                return;
            }
            if (next)
            {
                repeatedIndex = repeatedIndex == players.Count - 1 ? 0 : repeatedIndex + 1;
            }
            else
            {
                repeatedIndex = repeatedIndex <= 0 ? players.Count - 1 : repeatedIndex - 1;
            }
            UserPlayer = players[repeatedIndex].ToPlayerModel();
            UserTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.GetTeamByID(UserPlayer.TeamId);
        }
        else
        {
            int repeatedIndex = UserTeam.Players.IndexOf(UserPlayer);
            for (int index = 0; index < UserTeam.Players.Count; index++)
            {
                if (UserTeam.Players[index].Equals(UserPlayer))
                {
                    repeatedIndex = index;
                }
            }

            if (next)
            {
                UserPlayer = UserTeam.Players[HeadSoccerDatabaseTools.GetRepeatedIndex(UserTeam.Players, repeatedIndex, 1)];
            }
            else
            {
                UserPlayer = UserTeam.Players[HeadSoccerDatabaseTools.GetRepeatedIndex(UserTeam.Players, repeatedIndex, -1)];
            }
        }
    }
    #endregion

    #region User Skill
    public void UpgradeSkill()
    {
        PlayerModelDynamic playerFound = slot.PlayerModelDynamicList.FirstOrDefault(user => user.ID == UserPlayer.ID);
        if (playerFound != null)
        {
            playerFound.UserSkills = UserPlayer.UserSkills;
        }
        else
        {
            slot.PlayerModelDynamicList.Add(new PlayerModelDynamic(UserPlayer.ID, UserPlayer.UserSkills));
        }

        if (userPlayer.IsEditedPlayer)
        {
            PlayerModelDynamicParts customPlayer = slot.PlayerModelDynamicPartsList.FirstOrDefault(user => user.ID == UserPlayer.ID);
            if (customPlayer != null)
            {
                customPlayer.UserSkills = UserPlayer.UserSkills.Copy();
            }
            else
            {
                slot.PlayerModelDynamicPartsList.Add(new PlayerModelDynamicParts(UserPlayer.Name, UserPlayer.ID, UserPlayer.Gender, UserPlayer.Skin, UserPlayer.TeamId, UserPlayer.UserSkills.Copy(), UserPlayer.Parts, false, UserPlayer.GoalKeeper, UserPlayer.Star));
            }
        }
    }
    #endregion

    #region Load Menu Scene
    private IEnumerator SelectProperWindowMenuScene()
    {
        yield return new WaitUntil(() => !savingInProgress);
        yield return new WaitUntil(() => WindowManager.Instance.IsReady);
        switch (gameMode)
        {
            case GameMode.None:
                WindowManager.Instance.NavigateTo(WindowId.Main);
                break;
            case GameMode.Friendly:
            case GameMode.Survival:
            case GameMode.League:
            case GameMode.Tournament:
            case GameMode.TeamChallenge:
            case GameMode.Events:
            case GameMode.Tutorial:
                WindowManager.Instance.NavigateTo(WindowId.ScoreMenu);
                break;
            case GameMode.Division:
                SelectProperWindowInDivisionMode();
                break;
            default:
                Debugger.LogError(string.Format("Game mode Not implemented: {0}", gameMode));
                break;
        }
    }

    private void SelectProperWindowInDivisionMode()
    {
        if (DivisionManager.Instance.UserDidAscend || DivisionManager.Instance.UserDidDescend || DivisionManager.Instance.UserReachedTop)
        {
            DivisionManager.Instance.NavigateToProperDivisionWindow();
        }
        else
        {
            WindowManager.Instance.NavigateTo(WindowId.ScoreMenu);
        }
    }
    #endregion

    #region Data Base Management
    public void ChangeTeamNotInCurrentSeasson()
    {
        TeamModel currentTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(p => p.ID == UserTeam.ID && p.Division == 1).FirstOrDefault();
        if (currentTeam == null)
        {
            UserTeam = HeadSoccerDatabaseManager.Instance.HeadSoccerDatabase.Teams.Where(p => p.Division == 1).FirstOrDefault();
        }
        SetDefaultPlayer(false);
    }
    #endregion

    public void NewGame()
    {
        app.RequestNewGame();
    }

    bool _blockSave;
    public bool BlockSave
    {
        get { return _blockSave; }
        set
        {
            Debugger.LogWarning("Setting block save to: " + value);
            _blockSave = value;
        }
    }
    public void Save(int saveSeverity = 5)
    {
        if (BlockSave)
        {
            Debugger.LogWarning("Save blocked.");
            return;
        }
        DivisionManager.Instance.SyncWithFramework();
        Debugger.LogWarning("Save: " + saveSeverity);
        WillSaveProgress();
        LocalSave();
        RemoteSaveManager(saveSeverity);
    }

    private void RemoteSaveManager(int saveSeverity)
    {
        if (!config.serverDataSave.CloudEnabled)
        {
            return;
        }
        if (!(app.GetAddon<ILoginAddon>("Playfab") as PlayfabLoginAddon).IsLogged)
        {
            return;
        }
        config.serverDataSave.CloudSaveSeverity = Mathf.Clamp(config.serverDataSave.CloudSaveSeverity, 0, 5);
        if (config.UnsuccessfulCloudSave >= config.serverDataSave.MaxUnsuccessfulCloudSaveThreshold)
        {
            RemoteSave();
        }
        else if (saveSeverity <= config.serverDataSave.CloudSaveSeverity)
        {
            RemoteSave();
        }
    }

    private void RemoteSaveFail()
    {
        config.UnsuccessfulCloudSave++;
    }

    private void RemoteSaveSuccess()
    {
        config.UnsuccessfulCloudSave = 0;
    }

    private void LocalSave()
    {
        app.RequestSaveGame(new Dictionary<string, object>()
        {
            {"ActivateSerializerA", true},
            {"ActivateSerializerB", false},
        });
    }

    private void RemoteSave()
    {
        if ((GameApp.Instance.GetAddon<ILoginAddon>("Playfab") as PlayfabLoginAddon).IsLogged && config.CloudSavePermission && !config.HaveConflict)
        {
            GetUserDataRequest request = new GetUserDataRequest()
            {
                Keys = new List<string>()
                {
                    "Data0"
                }
            };
            PlayFabClientAPI.GetUserData(request, success =>
            {
                if (success.Data.ContainsKey("Data0"))
                {
                    var localInfo = (GameApp.Instance.AppConfig as SaveGameAppConfig).InstallID;
                    var remoteInfo = success.Data["Data0"].Value.Split('&')[0];
                    config.HaveConflict = !localInfo.Equals(remoteInfo);
                }
                else
                {
                    config.HaveConflict = false;
                }

                if (!config.HaveConflict)
                {
                    app.RequestSaveGame(new Dictionary<string, object>()
                    {
                        {"ActivateSerializerA", false},
                        {"ActivateSerializerB", true},
                        {"ChunkSize", config.serverDataSave.PlayfabChunkSize},
                        {"MaxValues", config.serverDataSave.PlayfabMaxValues},
                    });
                }
            }, error =>
            {
                config.HaveConflict = true;
            });
        }
    }

    public void SaveEditorPlayer()
    {
    }
    #region Other Members
    public void SetBatchSpritesAlpha(SpriteRenderer[] sprites, float alpha)
    {
        if (sprites != null)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                Color c = sprites[i].GetComponent<Renderer>().material.color;
                sprites[i].GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, alpha);
            }
        }
    }

    public void ShowDailyReward()
    {
        slot.LastDailyRewardAchieved++;
        if (slot.LastDailyRewardAchieved >= Constants.dailyRewardList.Count) slot.LastDailyRewardAchieved = 0;
        WindowManager.Instance.NavigateTo(WindowId.DailyRewardPopup, new WindowViewConfiguration(WindowContext.DailyReward, new List<object>() { slot.LastDailyRewardAchieved }));
    }

    public void InternetOnline()
    {
        InternetManager.Instance.GetNistOrSystemDateAsync();
    }

    private void InternetOrSystemTimeFetched(DateTime timeFetched)
    {
        if (ManageDailyReward(timeFetched))
        {
            ShowDailyReward();
        }
        StartCoroutine(UpdateLanguageFiles());
    }
    public bool ManageDailyReward(DateTime now)
    {
        if (slot == null)
        {
            return false;
        }
        string nowDateString = now.ToString("dd-MM-yyyy");

        DateTime nowDate = DateTime.ParseExact(nowDateString, "dd-MM-yyyy", CultureInfo.InvariantCulture);
        slot.NowDateCache = nowDateString;

        DateTime lastDate = DateTime.ParseExact(slot.LastDailyRewardDateString, "dd-MM-yyyy", CultureInfo.InvariantCulture);
        TimeSpan diff = nowDate.Subtract(lastDate);
        int dayDiff = Math.Abs(Mathf.FloorToInt((float)diff.TotalDays));
        if (dayDiff == 1 || dayDiff == -1)
        {
            slot.LastDailyRewardDateString = nowDateString;
            return true;
        }
        else if (dayDiff > 1 || dayDiff < 0)
        {
            ResetDailyRewardCounter(nowDateString);
            return true;
        }
        return false;
    }

    void ResetDailyRewardCounter(string now)
    {
        slot.LastDailyRewardAchieved = -1;
        slot.LastDailyRewardDateString = now;
    }

    public void FinalScores(uint user, uint cpu)
    {
        userScore = user;
        cpuScore = cpu;
    }

    /// <summary>
    /// User - Cpu. Necessary at the end of match
    /// </summary>
    /// <returns></returns>
    public int ScoreDelta()
    {
        return (int)(this.userScore - this.cpuScore);
    }

    public void SetGameType(GameType type)
    {
        gameType = type;
    }

    public void HandleLanguages()
    {
        if (FileUtils.Exists(user.Language, "json"))
        {
            Localization.Load(user.Language, FileUtils.Load(user.Language, "json"));
        }
        else
        {
            string systemLanguage = GetSystemLanguage();
            Debugger.LogDebug("Application System Language is:  " + systemLanguage);

            user.Language = "English";
            for (int i = 0; i < Constants.knownLanguages.Length; i++)
            {
                if (Constants.knownLanguages[i] == systemLanguage)
                {
                    user.Language = systemLanguage;
                    break;
                }
            }
            Localization.Load(user.Language, ((TextAsset)Resources.Load("Languages/Strings/" + user.Language, typeof(TextAsset))).text);
        }
    }

    public string SpecificCulture()
    {
        string toReturn;
        if (user.Language.Equals("ENGLISH", StringComparison.OrdinalIgnoreCase))
        {
            toReturn = "en-US";
        }
        else if (user.Language.Equals("FRENCH", StringComparison.OrdinalIgnoreCase))
        {
            toReturn = "fr-FR";
        }
        else if (user.Language.Equals("ITALIAN", StringComparison.OrdinalIgnoreCase))
        {
            toReturn = "it-IT";
        }
        else if (user.Language.Equals("GERMAN", StringComparison.OrdinalIgnoreCase))
        {
            toReturn = "de-DE";
        }
        else if (user.Language.Equals("SPANISH", StringComparison.OrdinalIgnoreCase))
        {
            toReturn = "es-ES";
        }
        else
        {
            toReturn = "en-US";
        }

        return toReturn;
    }

    private string GetSystemLanguage()
    {
        string deviceLanguage = Application.systemLanguage.ToString();

        // If Unknown, we ask for the language directly to the operative system using JNDI. 
        if (deviceLanguage.ToLower() == "unknown")
        {
            deviceLanguage = GetSystemLanguageFromJNDI();
        }

        return deviceLanguage;
    }

    private string GetSystemLanguageFromJNDI()
    {
        AndroidJavaClass cl = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject locale = cl.CallStatic<AndroidJavaObject>("getDefault");
        string language = locale.Call<string>("getLanguage");
        return language;
    }
    public void LoadPlayersInfo()
    {
    }

    IEnumerator UpdateLanguageFiles()
    {
        if (MustDownloadLanguageFiles == false)
        {
            yield break;
        }
        while (slot == null)
        {
            yield return null;
        }
        MustDownloadLanguageFiles = false;

        slot.BRIBERIXAdvertismentState = (int)BRIBERIXAdvertisementStates.UpdatingStrings;
        for (int i = 0; i < Constants.knownLanguages.Length; i++)
        {
            string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(0, 10000000);

            WWW languagesWWW = new WWW(config.serverDataSave.localizationFilesURL + Constants.knownLanguages[i] + ".json" + randomParameterToAvoidCache);
            yield return languagesWWW;

            if (string.IsNullOrEmpty(languagesWWW.error) && !string.IsNullOrEmpty(languagesWWW.text))
            {
                Debugger.LogVerbose("Fetching the new " + Constants.knownLanguages[i] + " strings file...");
                FileUtils.Save(languagesWWW.text, Constants.knownLanguages[i], "json");
                if (Constants.knownLanguages[i] == user.Language)
                {
                    Localization.Load(Localization.language, languagesWWW.text);
                }
            }
            else
            {
                Debug.LogError("Error fetching the new " + Constants.knownLanguages[i] + " strings file: " + languagesWWW.error);
            }
        }

        Localization.Load(user.Language, FileUtils.Load(user.Language, "json"));
        slot.BRIBERIXAdvertismentState = (int)BRIBERIXAdvertisementStates.ReadyToShow;
    }
    //Important: Localization File Version doesn't share the same numbering as the main server Data file
    public IEnumerator LoadServerFile()
    {
        development = false;
        string serverDataURL = serverURL;
        int userSkillsFileVersion = config.serverDataSave.userSkillsFileVersion;
        int localizationVersion = config.serverDataSave.localizationVersion;
        string aiValuesURL = config.serverDataSave.aiValuesURL;

        EventVersion = config.serverDataSave.versions.LastOrDefault();
        Debugger.LogInfo(string.Format("Event version set to: {0}", EventVersion));
        var encryptedFile = FileUtils.Exists(DatagameFileName, "json") ?  FileUtils.Load(DatagameFileName, "json", true) : string.Empty;
        try
        {
            Datagame = JsonUtility.FromJson<DatagameModel>(EncryptorDecryptor.EncryptDecrypt(encryptedFile));
        }
        catch (Exception)
        {
            Debugger.LogError(string.Format("Unable to load {0}.json", DatagameFileName));
            throw;
        }

        string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
        WWW www = new WWW(serverDataURL + randomParameterToAvoidCache);
        Debugger.LogInfo(string.Format("Fetching ServerData from: {0}", www.url));
        yield return www;

        bool validDownloaded = String.IsNullOrEmpty(www.error);
        if (validDownloaded)
        {
            try
            {
                config.serverDataSave = new DataStore<ServerDataSave>().RetrieveDirecltyFormTextFile(www.text);
            }
            catch (Exception)
            {
                validDownloaded = false;
            }
        }

        #region Custom Popup
        if (validDownloaded && config.serverDataSave.popupConfig.Count > 0)
        {
            string platform = string.Empty;
#if UNITY_ANDROID
            platform = "Android";
#elif UNITY_IOS
            platform = "IOS";
#else
            // We shouldn't be here.
			platform = "Android";
#endif
            startupInfoPopup = config.serverDataSave.popupConfig.FirstOrDefault(popup => popup.platform == platform && popup.affectedBundle == Application.identifier && popup.content.locale == Locale && popup.enabled);
            if (startupInfoPopup == null)
            {
                startupInfoPopup = config.serverDataSave.popupConfig.FirstOrDefault(popup => popup.platform == platform && popup.affectedBundle == Application.identifier && popup.content.locale == "en" && popup.enabled);
            }

            if (startupInfoPopup != null)
            {
                WindowViewConfiguration windowConfig = new WindowViewConfiguration(WindowContext.StartupInformationPopup, new List<object>()
                    {
                        startupInfoPopup.content.locale, 
                        startupInfoPopup.content.header, 
                        startupInfoPopup.content.body,
                        startupInfoPopup.content.buttonText,
                        startupInfoPopup.content.buttonHref
                    });
                WindowManager.Instance.NavigateTo(WindowId.InfoPopupTitle, windowConfig);
                if (startupInfoPopup.modal)
                {
                    yield break;
                }
            }
        }
        #endregion

        if (validDownloaded)
        {
            if (localizationVersion != config.serverDataSave.localizationVersion)
            {
                MustDownloadLanguageFiles = true;
                yield return StartCoroutine(UpdateLanguageFile());
            }

            
            if (userSkillsFileVersion != config.serverDataSave.userSkillsFileVersion)
            {
                www = new WWW(config.serverDataSave.userSkillsURL + randomParameterToAvoidCache);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    FileUtils.Save(www.text, "UserSkillsData", "json", true);
                    Constants.userSkills.Clear();
                    Constants.userSkills.AddRange(JsonMapper.ToObject<Dictionary<string, Dictionary<string, float>>>(www.text));
                }
            }

            if (aiValuesURL != config.serverDataSave.aiValuesURL)
            {
                www = new WWW(config.serverDataSave.aiValuesURL + randomParameterToAvoidCache);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    Debugger.LogInfo("Fetched AI Values data: " + www.text);
                    FileUtils.Save(www.text, "AIValuesData", "json", true);
                    Constants.aiValues.Clear();
                    Constants.aiValues.AddRange(JsonMapper.ToObject<Dictionary<string, Dictionary<string, float>>>(www.text));
                }
                else
                {
                    Debugger.LogError("Unable to fecth AI Values data from: " + aiValuesURL + ". ERROR: " + www.error);
                }
            }
            else
            {
                Debugger.LogInfo("AIValuesURL: " + aiValuesURL + " is the same than: " + config.serverDataSave.aiValuesURL);
            }
        }
        else
        {
            Debugger.LogInfo("Error downloading ServerData" + www.error);
        }

        if (validDownloaded)
        {
            var storedVersionString = !String.IsNullOrEmpty(EventVersion) ? EventVersion : "0.0.0";
            var storedVersion = new Version(storedVersionString);
            var downloadedVersionString = config.serverDataSave.versions.LastOrDefault() != null ? config.serverDataSave.versions.LastOrDefault() : EventVersion;
            var downloadedVersion = new Version(downloadedVersionString);
            var versionComparison = storedVersion.CompareTo(downloadedVersion);
            if (versionComparison < 0 || FileUtils.Exists(EventVersionFilename, "json") == false)
            {
                //Downloading or updating.

                if (FileUtils.Exists(EventVersionFilename, "json") == false)
                {
                    Debugger.LogInfo(string.Format("There is no event file for the current locale ({0}). Downloading...", Locale));
                }
                else
                {
                    Debugger.LogInfo("Downloaded event file is newer. Updating...");
                }

                foreach (var version in config.serverDataSave.versions)
                {
                    var randomParameter = "?p=" + UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);

                    EventVersion = version;
                    //Datagame
                    if (!FileUtils.Exists(DatagameFileName, "json"))
                    {
                        var dataGameUrl = config.serverDataSave.urls.datagame;
                        dataGameUrl = dataGameUrl.Replace("&1", EventVersion);
                        dataGameUrl = dataGameUrl.Replace("&2", Locale);
                        Debugger.LogInfo(string.Format("Downloading datagame file from: {0}", dataGameUrl));
                        WWW dataGameWww = new WWW(dataGameUrl + randomParameter);
                        yield return dataGameWww;
                        if (String.IsNullOrEmpty(dataGameWww.error))
                        {
                            try
                            {
                                FileUtils.Save(EncryptorDecryptor.EncryptDecrypt(dataGameWww.text), DatagameFileName, "json", true);
                            }
                            catch (Exception)
                            {
                                Debugger.LogError(string.Format("Unable to save {0}.json", DatagameFileName));
                                throw;
                            }
                        }
                    }
                    else
                    {
                        Debugger.LogInfo(string.Format("Data game file already exists in: {0}", DatagameFileName));
                    }

                    // Read datagame file.
                    if (FileUtils.Exists(DatagameFileName, "json"))
                    {
                        encryptedFile = FileUtils.Load(DatagameFileName, "json", true);
                    }
                    try
                    {
                        Datagame = JsonUtility.FromJson<DatagameModel>(EncryptorDecryptor.EncryptDecrypt(encryptedFile));
                    }
                    catch (Exception)
                    {
                        Debugger.LogError(string.Format("Unable to load {0}.json", DatagameFileName));
                        throw;
                    }
                    if (FileUtils.Exists(EventVersionFilename, "json") == false)
                    {
                        var eventUrl = config.serverDataSave.urls.events;
                        eventUrl = eventUrl.Replace("&1", EventVersion);
                        eventUrl = eventUrl.Replace("&2", Locale);
                        Debugger.LogInfo(string.Format("Downloading event file from: {0}", eventUrl));
                        WWW eventWww = new WWW(eventUrl + randomParameter);
                        yield return eventWww;

                        var tempEvent = new SagaEventWrapper();
                        try
                        {
                            tempEvent = JsonUtility.FromJson<SagaEventWrapper>(eventWww.text);
                        }
                        catch (Exception e)
                        {
                            Debugger.LogWarning(string.Format("Unable to parse the Event file. Exception: {0}", e.InnerException));
                            continue;
                        }
                        if (String.IsNullOrEmpty(eventWww.error))
                        {
                            //dowload assets
                            if (FileUtils.Exists(EventVersionFilename, "json") == false)
                            {
                                var assetsUrl = config.serverDataSave.urls.assets.Replace("&1", EventVersion);
                                var urlList = new List<string>();
                                urlList.Add(assetsUrl);
                                Debugger.LogInfo(string.Format("Will download assets from url: {0}", assetsUrl));
                                foreach (var sagaEventModel in tempEvent.events)
                                {
                                    _downloader.ConfigureStoragePath("events_assets/event_" + sagaEventModel.key);
                                }
                                _downloader.Init(urlList);
                            }
                            else
                            {
                                Debugger.LogInfo(string.Format("Assets for version {0} previously downloaded.", EventVersion));
                            }

                            try
                            {
                                FileUtils.Save(EncryptorDecryptor.EncryptDecrypt(eventWww.text), EventVersionFilename, "json", true);
                            }
                            catch (Exception)
                            {
                                Debugger.LogError(string.Format("Unable to save {0}.json", EventVersionFilename));
                                throw;
                            }
                        }
                        else
                        {
                            Debugger.LogWarning(string.Format("Error downloading event file from: {0}", eventUrl));
                            Debugger.LogError(eventWww.error);
                        }
                    }
                    else
                    {
                        Debugger.LogInfo(string.Format("Event file already exists in: {0}", EventVersionFilename));
                    }
                }
            }
            else
            {
                Debugger.LogInfo(string.Format("Events stuff is up to date in version {0}", storedVersionString));
            }
        }

        ConfigureApp();
        Debugger.LogInfo("Saved server data version: " + config.serverDataSave.versionNumber);

        RemoteConfigUpToDate = true;
    }

    public IEnumerator UpdateLanguageFile()
    {
        slot.BRIBERIXAdvertismentState = (int)BRIBERIXAdvertisementStates.UpdatingStrings;
        string randomParameterToAvoidCache = "?p=" + UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
        WWW languagesWWW = new WWW(config.serverDataSave.localizationFilesURL + user.Language + ".json" + randomParameterToAvoidCache);
        yield return languagesWWW;

        if (string.IsNullOrEmpty(languagesWWW.error) && !string.IsNullOrEmpty(languagesWWW.text))
        {
            Debugger.LogInfo("Fetching the new " + user.Language + " strings file...");
            FileUtils.Save(languagesWWW.text, user.Language, "json");
            if (user.Language == user.Language)
            {
                Localization.Load(Localization.language, languagesWWW.text);
            }
        }
        else
        {
            Debugger.LogError("Error fetching the new " + user.Language + " strings file: " + languagesWWW.error);
        }
        Localization.Load(user.Language, FileUtils.Load(user.Language, "json"));
        slot.BRIBERIXAdvertismentState = (int)BRIBERIXAdvertisementStates.ReadyToShow;
    }

    private void ConfigureApp()
    {
        slot.DefaultPowerUpValue = slot.SelectedPowerup;
        slot.Clothes = 0;
        slot.EnemyClothes = 0;
        this.LoadPlayersInfo();
        SingletonAnalyticsManager.Instance.PlayerSkillLevel(slot.Experience);
        SoundManager.Instance.muteSfx = !user.SoundsEnabled;
        SoundManager.Instance.muteMusic = !user.MusicEnabled;
        this.challengeMatch1PlayerScore = -1;
        this.challengeMatch1CpuScore = -1;
        this.challengeMatch2PlayerScore = -1;
        this.challengeMatch2CpuScore = -1;
        gameType = GameType.Offline;
        this.AppLaunched();

        // A Analytics initialized after completing all the config. Prevent BadReq error (PlayFabException)
        SingletonAnalyticsManager.Instance.InitAnalytics();

    }

    void AppLaunched()
    {
        this.slot.AppStartedCounter++;
		if (this.slot.AppStartedCounter == 1)
		{
			//first_run
			SingletonAnalyticsManager.Instance.DesignFirstRun ();
		}
        //Send the event to Analytics
        SingletonAnalyticsManager.Instance.DesignStartApp(this.slot.AppStartedCounter);

        bool autoLogin = true;

#if !UNITY_IOS
        // Activate the Google Play Games platform
        PlayGamesClientConfiguration GPGconfig = new PlayGamesClientConfiguration.Builder()
            .Build();

        // Start Google Play Games with the above configuration
        PlayGamesPlatform.InitializeInstance(GPGconfig);

        //Disable debug logging that appears on logcat console
        PlayGamesPlatform.DebugLogEnabled = false;

        // Activate Google Play Games
        PlayGamesPlatform.Activate();
        autoLogin = config.PlayGamesAutologinEnabled;
#endif
    }

	public void playSoundFrommTutorial(){

		SoundManager.Instance.playMusic("Music_Menu");


	}

    IEnumerator SetupMusicAndSound()
    {
        List<string> soundResources = new List<string>();
        soundResources.Add("Music/Music_Menu");
        soundResources.Add("Music/Music_Game_Ended");
        soundResources.Add("Music/Ambience_Crowd1");
        soundResources.Add("Music/Ambience_Crowd2");
        soundResources.Add("Music/Ambience_Batukada1");
        soundResources.Add("Music/Ambience_Batukada2");
        soundResources.Add("Music/Ambience_Carixola");
        soundResources.Add("Music/Ambience_Pitos");
        soundResources.Add("Music/Ambience_Vuvuzelas");

        if (SoundManager.Instance.musicClips == null)
        {
            SoundManager.Instance.musicClips = new List<AudioClip>();
        }

        foreach (string sound in soundResources)
        {
            ResourceRequest request = Resources.LoadAsync(sound, typeof(AudioClip));
            yield return request;
            if (request != null && request.isDone)
            {
				SoundManager.Instance.musicClips.Add(request.asset as AudioClip);
            }
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    #endregion
    void LoadMainMenu()
    {
        Debugger.LogInfo("[INTERSTITIALOPTIM] - Going to Main...");
        SoundManager.Instance.playMusic("Music_Menu");
        SceneManager.LoadScene("Menu Scene");

    }
    #region IL2CPP
    private IEnumerator InitOurStuff()
    {
        yield return new WaitUntil(() => slot != null);
        Debugger.LogInfo("Calling LoadServerFile...", DebugTools.LogColor.BLUE);
        yield return StartCoroutine(LoadServerFile());
        Debugger.LogInfo("Called LoadServerFile.", DebugTools.LogColor.GREEN);
        Debugger.LogInfo("Calling SetupMusicAndSound...", DebugTools.LogColor.BLUE);
        yield return StartCoroutine(SetupMusicAndSound());
        Debugger.LogInfo("Called SetupMusicAndSound.", DebugTools.LogColor.GREEN);

        Debugger.LogInfo("Calling Initialize Ads...", DebugTools.LogColor.BLUE);
        Debugger.LogInfo("Called Initialize Ads.", DebugTools.LogColor.GREEN);
        Debugger.LogInfo("Calling Initialize Events...", DebugTools.LogColor.BLUE);
        Debugger.LogInfo("Called Initialize Events.", DebugTools.LogColor.GREEN);

        eyeAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Eye", string.Empty, new List<string>() { "Normal" })).ToList();
        hairAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Hair", string.Empty, new List<string>())).ToList();
        mouthAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Mouth", string.Empty, new List<string>() { "Normal" })).ToList();
        headAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Head", string.Empty, new List<string>())).ToList();
        beardAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Beard", string.Empty, new List<string>())).ToList();
        nosessets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Nose", string.Empty, new List<string>())).ToList();
        maskAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Mask", string.Empty, new List<string>())).ToList();
		glassesAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Glasses", string.Empty, new List<string>())).ToList();
        hatAssets = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Hat", string.Empty, new List<string>())).ToList();

        List<AssetData> allFoots = HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetCompatibleGenericAssets(new AssetID(GenderType.Male.ToString(), "Foot", string.Empty, new List<string>() { "Normal" })).ToList();
        Regex teamsAcronym = new Regex("[A-Z][A-Z][A-Z]");
        footAssets = allFoots.Where(foot => !teamsAcronym.IsMatch(foot.AssetId.Element)).ToList();
		
		CheckVersion();
    }
    #endregion

    #region Placeholder Creation
    public PlayerModel CreatePlaceholder(GenderType gender, int id = int.MaxValue)
    {
        PlayerModel player = null;
        string facePaint = "White";
        string hairPaint = "HairDark";
        List<AssetData> parts = new List<AssetData>();
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Head", "Head_1", new List<string>() { facePaint })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Eye", "Eye_1", new List<string>() { "Normal", hairPaint })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Eye", "Eye_1", new List<string>() { "Angry", hairPaint })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Eye", "Eye_1", new List<string>() { "Happy", hairPaint })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Mouth", "Mouth_1", new List<string>() { "Normal" })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Mouth", "Mouth_1", new List<string>() { "Angry" })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Mouth", "Mouth_1", new List<string>() { "Happy" })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Mouth", "Mouth_1", new List<string>() { "Open" })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Nose", "Nose_1", new List<string>() { facePaint })));
        parts.Add(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase.GetAsset(new AssetID(gender.ToString(), "Hair", gender == GenderType.Male ? "Hair_18" : "Hair_15", new List<string>() { hairPaint })));
        player = new PlayerModel(HeadSoccerDatabaseManager.Instance.HeadSoccerAssetDatabase, "BRIBERIX", gender, id, string.Format("New {0}", gender), false, false, id, new SkillSet(), facePaint, parts, true);
        return player;
    }
    #endregion

    #region Helpers

    public bool MustShowAds()
    {
        return gameMode != GameMode.Tutorial && !(config.serverDataSave.shouldAvoidAdsToPayingUsers && SingletonInAppManager.Instance.HasPaidForInApps());
    }

    public void ShowExchangePopup(int price)
    {
        List<object> list = new List<object>(1);
        list.Add(price - slot.Money);
        WindowViewConfiguration config = new WindowViewConfiguration(WindowContext.ExchangeMoney, list);
        WindowManager.Instance.NavigateTo(WindowId.ExchangeMoneyPopup, config);
    }

    public void CheckVersion()
    {
        if (!config.serverDataSave.CheckForUpdatesEnabled)
        {
            Debugger.LogInfo("Check for updates remotely disabled. Aborting...");
            return;
        }
        Debugger.LogInfo("Check for updates enabled. Checking build version...");

        if (CurrentVersion.Equals(config.serverDataSave.LastProductionVersion))
        {
            Debugger.LogInfo("Up to date version. Doing nothing.");
            return;
        }

        bool forceUpdate = false;
        string[] currentSubstrings = CurrentVersion.Split('.');
        string[] remoteSubstrings;
        for (int i = 0; i < config.serverDataSave.ProductionVersionsList.Length; i++)
        {
            remoteSubstrings = config.serverDataSave.ProductionVersionsList[i].Split('.');
            if (currentSubstrings == null || currentSubstrings.Length != MAX_VERSIONS_OF_SUBSTRINGS)
            {
                Debugger.LogWarning("Problem formatting Blackboard's CurrentVersion. Aborting...");
                break;
            }

            if (remoteSubstrings == null || remoteSubstrings.Length != MAX_VERSIONS_OF_SUBSTRINGS)
            {
                Debugger.LogWarning("Problem formatting remotely fecthed LastProductionVersion. Aborting...");
                break;
            }
            if (MajorVersionUpToDate(int.Parse(currentSubstrings[MAJOR_UPDATE_INTEGER]), int.Parse(remoteSubstrings[MAJOR_UPDATE_INTEGER]))
                && MinorVersionUpToDate(int.Parse(currentSubstrings[MINOR_UPDATE_INTEGER]), int.Parse(remoteSubstrings[MINOR_UPDATE_INTEGER]))
                && HotfixVersionOutdated(int.Parse(currentSubstrings[HOTFIX_UPDATE_INTEGER]), int.Parse(remoteSubstrings[HOTFIX_UPDATE_INTEGER])))
            {
                Debugger.LogInfo("Detected hotfix for the current version.");
                forceUpdate = true;
                break;
            }
            else if (MajorVersionOutdated(int.Parse(currentSubstrings[MAJOR_UPDATE_INTEGER]), int.Parse(remoteSubstrings[MAJOR_UPDATE_INTEGER])))
            {
                Debugger.LogInfo("Detected major version change.");
                forceUpdate = true;
                break;
            }
            else if (MajorVersionUpToDate(int.Parse(currentSubstrings[MAJOR_UPDATE_INTEGER]), int.Parse(remoteSubstrings[MAJOR_UPDATE_INTEGER]))
                && MinorVersionOutdated(int.Parse(currentSubstrings[MINOR_UPDATE_INTEGER]), int.Parse(remoteSubstrings[MINOR_UPDATE_INTEGER]))
                && config.serverDataSave.ForceUpdateEnabled)
            {
                Debugger.LogInfo("Detected minor version change with force update enabled. Remote version: " + config.serverDataSave.ProductionVersionsList[i]);
                forceUpdate = true;
                break;
            }

            Debugger.LogInfo("Current version: " + CurrentVersion + ". Detected remote version: " + config.serverDataSave.ProductionVersionsList[i] + string.Empty);
        }

        if (forceUpdate)
        {
            Debugger.LogInfo("Updating...");
            WindowManager.Instance.NavigateTo(WindowId.ForceUpdatePopup);
        }
        else
        {
            Debugger.LogInfo("Doing nothing.");
        }
    }

    private bool MajorVersionUpToDate(int currentMajorVersion, int remoteMajorVersion)
    {
        return currentMajorVersion == remoteMajorVersion;
    }

    private bool MinorVersionUpToDate(int currentMinorVersion, int remoteMinorVersion)
    {
        return currentMinorVersion == remoteMinorVersion;
    }

    private bool HotfixVersionUpToDate(int currentHotfixVersion, int remoteHotfixVersion)
    {
        return currentHotfixVersion == remoteHotfixVersion;
    }

    // Return true if current version is outdated
    private bool MajorVersionOutdated(int currentMajorVersion, int remoteMajorVersion)
    {
        return currentMajorVersion < remoteMajorVersion;
    }

    private bool MinorVersionOutdated(int currentMinorVersion, int remoteMinorVersion)
    {
        return currentMinorVersion < remoteMinorVersion;
    }

    private bool HotfixVersionOutdated(int currentHotfixVersion, int remoteHotfixVersion)
    {
        return currentHotfixVersion < remoteHotfixVersion;
    }

    private const int MAX_VERSIONS_OF_SUBSTRINGS = 3;
    private const int MAJOR_UPDATE_INTEGER = 0;
    private const int MINOR_UPDATE_INTEGER = 1;
    private const int HOTFIX_UPDATE_INTEGER = 2;
    #endregion
}
