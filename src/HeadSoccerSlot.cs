/*
 * Holds one save slot as a DataContainer whose attributed fields and properties the serializer
 * reads and writes. Lists the serializer does not take directly are saved as strings through
 * protected properties. These are the player models, their parts, event progress, three
 * inventories and video unlocks; each serializes on read and rebuilds on write. On load, the
 * pre-init hook creates the crypted currency wrappers, then post-init fills challenges, leagues
 * and tournaments; UpgradeCustom migrates older saves and DeserializeCustom clamps currencies and
 * registers loaded models with the database. Experience, level and skill strengths are computed on
 * demand from Blackboard configuration and Constants tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Utils;
using ElmeNex.Serializers.Data.Collections;
using UnityEngine;

[DataClass("HSS", 0u, 13u)]
public class HeadSoccerSlot : DataContainer
{
	/// <summary>
	/// Units of each power-up that InitializePowerups grants for every entry of
	/// DEPRECATED_PowerupsLocked that is still false.
	/// </summary>
	private const int POWERUPSFROMINFINITETOCOUNTER = 50;

	/// <summary>
	/// Reached only through the Money property, which reads and writes StoredValue on this wrapper,
	/// so DefaultPreInitWithPropertiesCustom must create it before any value is loaded.
	/// </summary>
	[Data("Money", 0u, 500, false, null, false, false, "")]
	protected CryptedData<int> _money;

	[Data("Gold", 0u, 10, false, null, false, false, "")]
	protected CryptedData<int> _gold;

	/// <summary>
	/// Read only by InitializePowerups during an upgrade from a version below 6; each false entry
	/// is turned into power-up units and then set to true.
	/// </summary>
	[Child("PowerupsLocked", 0u, false, false, false, false, false, false, "")]
	public List<bool> DEPRECATED_PowerupsLocked;

	/// <summary>
	/// Keyed by team ID; InitializeChallenges gives each database team six entries when it has none
	/// and trims longer lists to six.
	/// </summary>
	[Child("Challenges", 0u, false, false, false, false, false, false, "")]
	public Dictionary<string, ChallengeList> Challenges;

	[Child("CurrentLeague", 0u, false, false, false, false, false, false, "")]
	public League CurrentLeague;

	[Child("CurrentTournament", 0u, false, false, false, false, false, false, "")]
	public Tournament CurrentTournament;

	[Child("CurrentSurvival", 0u, false, false, false, false, false, false, "")]
	public Survival CurrentSurvival;

	[Data("SelectedLeague", 0u, 0, false, null, false, false, "")]
	public int SelectedLeague;

	[Data("SelectedTournament", 0u, 0, false, null, false, false, "")]
	public int SelectedTournament;

	/// <summary>
	/// Filled from Constants.leagues when empty after init; each entry's minimumaverage is then
	/// overwritten from the Constants entry with the same name.
	/// </summary>
	[Child("Leagues", 0u, false, false, false, false, false, false, "")]
	public List<LeagueCup> Leagues;

	[Child("Tournaments", 0u, false, false, false, false, false, false, "")]
	public List<TournamentCup> Tournaments;

	[Child("CustomPlayer", 0u, false, false, false, false, false, false, "")]
	public PlayerObject CustomPlayer;

	/// <summary>
	/// Backing field for EditorPlayerStore; the version-below-2 upgrade replaces it with a store
	/// built from CustomPlayer, and the version-below-7 upgrade remaps its parts one by one.
	/// </summary>
	private PlayerModelStore _editorPlayerStore;

	/// <summary>
	/// Saved through the PlayerModelDynamicStore string rather than its own attribute;
	/// RealExperience sums skill levels across every entry here.
	/// </summary>
	public List<PlayerModelDynamic> PlayerModelDynamicList;

	public List<SagaEventProgression> EventsProgression;

	public List<PlayerModelDynamicParts> PlayerModelDynamicPartsList;

	/// <summary>
	/// Saved through GlobalInventoryStore; a non-empty stored string is loaded into this existing
	/// instance, so it must already exist when that setter runs.
	/// </summary>
	public Inventory GlobalInventory;

	public Inventory SkillsInventory;

	public Inventory UnseenInventory;

	private IntegerSkillSetDictionary _playerModelDynamicDict;

	public UnlockVideoManager UnlockItemsWithVideo = new UnlockVideoManager();

	[Data("SelectedPowerup", 0u, 13, false, null, false, false, "")]
	public int SelectedPowerup;

	[Data("ContinousLosedMatches", 0u, 0, false, null, false, false, "")]
	public int ContinousLosedMatches;

	[Data("ShowSkillsFirstTime", 0u, false, false, null, false, false, "")]
	public bool ShowSkillsFirstTime;

	/// <summary>
	/// The five DEPRECATED_*Level fields are only summed by InitializeExperience to derive
	/// LegacyExp for saves older than version 6.
	/// </summary>
	[Data("SpeedLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_SpeedLevel;

	[Data("KickLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_KickLevel;

	[Data("JumpLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_JumpLevel;

	[Data("DashLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_DashLevel;

	[Data("PowerLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_PowerLevel;

	[Data("FirstMatchValue", 0u, false, false, null, false, false, "")]
	public bool AchievementFirstMatchValue;

	[Data("FirstLeagueValue", 0u, false, false, null, false, false, "")]
	public bool AchievementFirstLeagueValue;

	[Data("FirstCupValue", 0u, false, false, null, false, false, "")]
	public bool AchievementFirstCupValue;

	[Data("FirstGoalValue", 0u, false, false, null, false, false, "")]
	public bool AchievementFirstGoalValue;

	[Data("FirstVictoryValue", 0u, false, false, null, false, false, "")]
	public bool AchievementFirstVictoryValue;

	[Data("AppStartedCounter", 0u, 0, false, null, false, false, "")]
	public int AppStartedCounter;

	[Data("MatchesPlayed", 0u, 0, false, null, false, false, "")]
	public int MatchesPlayed;

	[Data("WonMatches", 0u, 0, false, null, false, false, "")]
	public int WonMatches;

	[Data("StartedLeagues", 0u, 0, false, null, false, false, "")]
	public int StartedLeagues;

	[Data("StartedTournaments", 0u, 0, false, null, false, false, "")]
	public int StartedTournaments;

	[Data("Goals", 0u, 0, false, null, false, false, "")]
	public int Goals;

	[Data("DefaultPowerUpValue", 0u, 13, false, null, false, false, "")]
	public int DefaultPowerUpValue;

	[Data("FirstLaunchTutorial", 0u, false, false, null, false, false, "")]
	public bool FirstLaunchTutorial;

	[Data("UserLevel", 0u, 1, false, null, false, false, "")]
	public int DEPRECATED_UserLevel;

	[Data("TutorialCompleted", 11u, false, false, null, false, false, "")]
	public bool TutorialCompleted;

	[Data("SkillImprovementTutorialCompleted", 12u, false, false, null, false, false, "")]
	public bool SkillImprovementTutorialCompleted;

	/// <summary>
	/// Experience floor carried over from old saves; Experience returns it whenever it is at least
	/// the experience derived from current skills.
	/// </summary>
	[Data("LegacyExp", 6u, 0, false, null, false, false, "")]
	public int LegacyExp;

	[Data("UnlockLevel", 0u, 0, false, null, false, false, "")]
	public int DEPRECATED_UnlockLevel;

	[Data("SurvivalRecord", 0u, 0, false, null, false, false, "")]
	public int SurvivalRecord;

	[Data("LastDailyRewardAchieved", 0u, -1, false, null, false, false, "")]
	public int LastDailyRewardAchieved;

	[Data("LastDailyRewardDateString", 0u, "01-01-1970", false, null, false, false, "")]
	public string LastDailyRewardDateString;

	[Data("EditorPlayerName", 0u, "PLAYER", false, null, false, false, "")]
	public string EditorPlayerName;

	[Data("PlayerTeamIndex", 0u, -1, false, null, false, false, "")]
	public int PlayerTeamIndex;

	[Data("EditorPlayerEQ", 0u, 0, false, null, false, false, "")]
	public int EditorPlayerEQ;

	[Child("BodyParts", 0u, false, false, false, false, false, false, "")]
	public Dictionary<string, string> BodyParts;

	[Data("FirstTimeEditor", 0u, true, false, null, false, false, "")]
	public bool FirstTimeEditor;

	[Data("SecondEquipmentUnlocked", 0u, false, false, null, false, false, "")]
	public bool SecondEquipmentUnlocked;

	[Data("ThirdEquipmentUnlocked", 0u, false, false, null, false, false, "")]
	public bool ThirdEquipmentUnlocked;

	[Child("Equipation", 0u, false, false, false, false, false, false, "")]
	public Dictionary<string, int> Equipation;

	[Child("UserEquipation", 0u, false, false, false, false, false, false, "")]
	public Dictionary<string, int> UserEquipation;

	[Child("CpuEquipation", 0u, false, false, false, false, false, false, "")]
	public Dictionary<string, int> CpuEquipation;

	[Data("FacebookDone", 0u, false, false, null, false, false, "")]
	public bool FacebookDone;

	[Data("ShopVideoDate", 0u, "", false, null, false, false, "")]
	public string ShopVideoDate;

	[Data("ShopVideo", 0u, 0, false, null, false, false, "")]
	public int ShopVideo;

	[Data("ShopVideoDateSkills", 0u, "", false, null, false, false, "")]
	public string ShopVideoDateSkills;

	[Data("ShopVideoSkills", 0u, 0, false, null, false, false, "")]
	public int ShopVideoSkills;

	[Data("DoubleCoins", 0u, false, false, null, false, false, "")]
	public bool DoubleCoins;

	[Data("NoAds", 0u, false, false, null, false, false, "")]
	public bool NoAds;

	[Data("PaidsInApp", 0u, false, false, null, false, false, "")]
	public bool PaidsInApp;

	[Data("NowDateCache", 0u, "01-01-1970", false, null, false, false, "")]
	public string NowDateCache;

	[Data("leagueEndedAndPrizeNotReceived", 0u, false, false, null, false, false, "")]
	public bool LeagueEndedAndPrizeNotReceived;

	[Data("tournamentEndedAndPrizeNotReceived", 0u, false, false, null, false, false, "")]
	public bool TournamentEndedAndPrizeNotReceived;

	[Data("Candidate1ForLeague", 0u, "", false, null, false, false, "")]
	public string Candidate1ForLeague;

	[Data("Candidate2ForLeague", 0u, "", false, null, false, false, "")]
	public string Candidate2ForLeague;

	[Data("Candidate1ForTournament", 0u, "", false, null, false, false, "")]
	public string Candidate1ForTournament;

	[Data("Candidate2ForTournament", 0u, "", false, null, false, false, "")]
	public string Candidate2ForTournament;

	[Data("NumberTimesIntersitial", 0u, 0, false, null, false, false, "")]
	public int NumberTimesIntersitial;

	[Data("BRIBERIXAdvertismentVersion", 0u, 0, false, null, false, false, "")]
	public int BRIBERIXAdvertismentVersion;

	[Data("BRIBERIXAdvertismentState", 0u, 2, false, null, false, false, "")]
	public int BRIBERIXAdvertismentState;

	[Data("FirstVictory", 0u, false, false, null, false, false, "")]
	public bool FirstVictory;

	[Data("FirstTimeChallenge", 0u, false, false, null, false, false, "")]
	public bool FirstTimeChallenge;

	[Child("CurrentDivisionData", 2u, false, false, false, false, false, false, "")]
	public DivisionData CurrentDivisionData;

	[Data("HighestDivisionReachedID", 2u, 0, false, null, false, false, "")]
	public int HighestDivisionReachedID;

	[Data("ScoreDivision", 2u, 0, false, null, false, false, "")]
	public int ScoreDivision;

	[Data("DivisionsTutorialShown", 2u, false, false, null, false, false, "")]
	public bool DivisionsTutorialShown;

	[Data("SkillsLegacyDone", 5u, false, false, null, false, false, "")]
	public bool SkillsLegacyDone;

	[Data("PlayerEditorTutorialSeen", 8u, false, false, null, false, false, "")]
	public bool PlayerEditorTutorialShown;

	/// <summary>
	/// This and the fields down to CurrentTournamentMatch carry no Data or Child attribute, unlike
	/// the saved fields above.
	/// </summary>
	public int LastLevel;

	public int ChallengeMatchesPlayed;

	public int ChallengeMaxMatchesToWin = 1;

	public bool TeamChallengeWon;

	public bool FirstLaunch;

	public int Clothes;

	public int EnemyClothes;

	public Match CurrentSurvivalMatch;

	public Match CurrentLeagueMatch;

	public Match CurrentTournamentMatch;

	/// <summary>
	/// DeserializeCustom resets a negative value read through this property to zero after loading.
	/// </summary>
	public int Money
	{
		get
		{
			return _money.StoredValue;
		}
		set
		{
			_money.StoredValue = value;
		}
	}

	public int Gold
	{
		get
		{
			return _gold.StoredValue;
		}
		set
		{
			_gold.StoredValue = value;
		}
	}

	/// <summary>
	/// Saved as a child from data version 2 on.
	/// </summary>
	[Child("EditorPlayerStore", 2u, false, false, false, false, false, false, "")]
	public PlayerModelStore EditorPlayerStore
	{
		get
		{
			return _editorPlayerStore;
		}
		set
		{
			_editorPlayerStore = value;
		}
	}

	/// <summary>
	/// The getter serializes the current list on every read, so DeserializeCustom's emptiness check
	/// re-serializes the list; writing a null or empty string yields an empty list instead of a
	/// parse.
	/// </summary>
	[Data("PlayerModelDynamicStore", 5u, "", false, null, false, false, "")]
	protected string PlayerModelDynamicStore
	{
		get
		{
			return PlayerModelDynamic.ToStringSerialization(PlayerModelDynamicList);
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				PlayerModelDynamicList = PlayerModelDynamic.FromStringDeserialization(value);
			}
			else
			{
				PlayerModelDynamicList = new List<PlayerModelDynamic>();
			}
		}
	}

	/// <summary>
	/// Same pattern for event progress: serialized on every read, and an empty string resets the
	/// list to empty.
	/// </summary>
	[Data("EventsProgressionStore", 9u, "", false, null, false, false, "")]
	protected string EventsProgressionStore
	{
		get
		{
			return SagaEventProgression.ToStringSerialization(EventsProgression);
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				EventsProgression = SagaEventProgression.FromStringDeserialization(value);
			}
			else
			{
				EventsProgression = new List<SagaEventProgression>();
			}
		}
	}

	[Data("PlayerModelDynamicPartsStore", 7u, "", false, null, false, false, "")]
	protected string PlayerModelDynamicPartsStore
	{
		get
		{
			return PlayerModelDynamicParts.ToStringSerialization(PlayerModelDynamicPartsList);
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				PlayerModelDynamicPartsList = PlayerModelDynamicParts.FromStringDeserialization(value);
			}
			else
			{
				PlayerModelDynamicPartsList = new List<PlayerModelDynamicParts>();
			}
		}
	}

	/// <summary>
	/// Unlike the list stores, a non-empty string is deserialized into the current GlobalInventory
	/// object rather than replacing it; only an empty string swaps in a new Inventory.
	/// </summary>
	[Data("GlobalInventoryStore", 6u, "", false, null, false, false, "")]
	protected string GlobalInventoryStore
	{
		get
		{
			return GlobalInventory.ToStringSerialization();
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				GlobalInventory.FromStringDeserialization(value);
			}
			else
			{
				GlobalInventory = new Inventory();
			}
		}
	}

	/// <summary>
	/// Same handling as GlobalInventoryStore, applied to SkillsInventory.
	/// </summary>
	[Data("SkillsInventoryStore", 9u, "", false, null, false, false, "")]
	protected string SkillsInventoryStore
	{
		get
		{
			return SkillsInventory.ToStringSerialization();
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				SkillsInventory.FromStringDeserialization(value);
			}
			else
			{
				SkillsInventory = new Inventory();
			}
		}
	}

	/// <summary>
	/// Same handling as GlobalInventoryStore, applied to UnseenInventory.
	/// </summary>
	[Data("UnseenInventoryStore", 10u, "", false, null, false, false, "")]
	protected string UnseenInventoryStore
	{
		get
		{
			return UnseenInventory.ToStringSerialization();
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				UnseenInventory.FromStringDeserialization(value);
			}
			else
			{
				UnseenInventory = new Inventory();
			}
		}
	}

	[Child("PlayerModelDynamicDict", 5u, false, false, false, false, false, false, "")]
	public IntegerSkillSetDictionary PlayerModelDynamicDict
	{
		get
		{
			return _playerModelDynamicDict;
		}
		set
		{
			_playerModelDynamicDict = value;
		}
	}

	/// <summary>
	/// Counts the leading LevelXP thresholds that Experience meets and stops at the first one it
	/// misses. With LevelXP [0, 100, 250] and Experience 120, thresholds 0 and 100 pass and 250
	/// fails, so the level is 2. Experience at or past the last threshold gives LevelXP.Count.
	/// </summary>
	public int UserLevel
	{
		get
		{
			int i = 0;
			int experience = Experience;
			for (IntegerList levelXP = Singleton<Blackboard>.Instance.config.serverDataSave.LevelXP; i < levelXP.Count && experience >= levelXP[i]; i++)
			{
			}
			return i;
		}
	}

	/// <summary>
	/// Takes the larger of skill-derived and legacy experience; for example, real 300 and legacy
	/// 450 give 450.
	/// </summary>
	public int Experience
	{
		get
		{
			int realExperience = RealExperience;
			return (realExperience <= LegacyExp) ? LegacyExp : realExperience;
		}
	}

	/// <summary>
	/// Strictly greater, so equal values report false even though Experience then returns
	/// LegacyExp, which is the same number.
	/// </summary>
	public bool UsingLegacyExp
	{
		get
		{
			return LegacyExp > RealExperience;
		}
	}

	/// <summary>
	/// Adds the cumulative experience of five skills for every dynamic player model, so each added
	/// model raises the total. One model with all five skills at level 1 and a SkillXP table
	/// starting with 10 gives 50.
	/// </summary>
	private int RealExperience
	{
		get
		{
			int experience = 0;
			foreach (PlayerModelDynamic playerModelDynamic in PlayerModelDynamicList)
			{
				experience += GetExperienceByLevel(playerModelDynamic.UserSkills.Dash.CurrentLevel);
				experience += GetExperienceByLevel(playerModelDynamic.UserSkills.Jump.CurrentLevel);
				experience += GetExperienceByLevel(playerModelDynamic.UserSkills.Kick.CurrentLevel);
				experience += GetExperienceByLevel(playerModelDynamic.UserSkills.PowerUp.CurrentLevel);
				experience += GetExperienceByLevel(playerModelDynamic.UserSkills.Speed.CurrentLevel);
			}
			return experience;
		}
	}

	/// <summary>
	/// Only the manager's ItemsList is saved and restored; the UnlockItemsWithVideo object itself
	/// is kept.
	/// </summary>
	[Data("UnlockItemsWithVideo", 7u, "", false, null, false, false, "")]
	protected string UnlockItemsWithVideoStore
	{
		get
		{
			return UnlockVideoManager.ToStringSerialization(UnlockItemsWithVideo.ItemsList);
		}
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				UnlockItemsWithVideo.ItemsList = UnlockVideoManager.FromStringDeserialization(value);
			}
			else
			{
				UnlockItemsWithVideo.ItemsList = new List<UnlockVideoManager.VideosWatchedCounter>();
			}
		}
	}

	/// <summary>
	/// Reads Constants.userSkills first by skill name and then by the current level written as a
	/// string, so level 3 reads key "3". The level comes from the Blackboard's UserPlayer, not from
	/// this slot's model lists.
	/// </summary>
	public float Speed
	{
		get
		{
			return Constants.userSkills["SPEED"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Speed.CurrentLevel.ToString()];
		}
	}

	/// <summary>
	/// Builds the vector from the KICK_X and KICK_Y rows under the same level key.
	/// </summary>
	public Vector2 Kick
	{
		get
		{
			return new Vector2(Constants.userSkills["KICK_X"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString()], Constants.userSkills["KICK_Y"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString()]);
		}
	}

	/// <summary>
	/// Builds the vector from the HEAD_X and HEAD_Y rows, using the same level string as the key
	/// for both.
	/// </summary>
	public Vector2 Headbutt
	{
		get
		{
			return new Vector2(Constants.userSkills["HEAD_X"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString()], Constants.userSkills["HEAD_Y"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Kick.CurrentLevel.ToString()]);
		}
	}

	public float Jump
	{
		get
		{
			return Constants.userSkills["JUMP"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Jump.CurrentLevel.ToString()];
		}
	}

	public float Dash
	{
		get
		{
			return Constants.userSkills["DASH"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.Dash.CurrentLevel.ToString()];
		}
	}

	public float Power
	{
		get
		{
			return Constants.userSkills["POWERUP"][Singleton<Blackboard>.Instance.UserPlayer.UserSkills.PowerUp.CurrentLevel.ToString()];
		}
	}

	/// <summary>
	/// This and the three properties below return fixed values, whatever the skills or save data.
	/// </summary>
	public float maxDistanceToJump
	{
		get
		{
			return 1f;
		}
	}

	public float maxHeightToJump
	{
		get
		{
			return 2.25f;
		}
	}

	public float timeWaiting
	{
		get
		{
			return 0.6f;
		}
	}

	public float timeAttacking
	{
		get
		{
			return 0.5f;
		}
	}

	/// <summary>
	/// Runs before the attributed properties are filled and creates the two crypted wrappers, so
	/// the Money and Gold accessors have objects to use when values load.
	/// </summary>
	protected override void DefaultPreInitWithPropertiesCustom()
	{
		_money = new CryptedData<int>();
		_gold = new CryptedData<int>();
	}

	/// <summary>
	/// Runs after the properties load. Challenges are built only when the dictionary is empty; a
	/// loaded dictionary stays as it is until UpdateChallenges is called. Leagues and tournaments
	/// always get their minimum averages refreshed.
	/// </summary>
	protected override void DefaultPostInitWithPropertiesCustom()
	{
		if (Challenges.Count == 0)
		{
			InitializeChallenges();
		}
		InitializeLeagues();
		InitializeTournaments();
	}

	/// <summary>
	/// An empty saved list is filled from Constants.tournaments. Each tournament's minimumaverage
	/// is then overwritten from the Constants entry of the same name, so table changes reach old
	/// saves. First throws InvalidOperationException if a saved name is absent from Constants.
	/// </summary>
	private void InitializeTournaments()
	{
		if (Tournaments.Count == 0)
		{
			Tournaments = Constants.tournaments;
		}
		foreach (TournamentCup tournament in Tournaments)
		{
			tournament.minimumaverage = Constants.tournaments.First((TournamentCup l) => l.name == tournament.name).minimumaverage;
		}
	}

	/// <summary>
	/// Mirrors InitializeTournaments for leagues, including the exception when a saved league name
	/// is absent from Constants.leagues.
	/// </summary>
	private void InitializeLeagues()
	{
		if (Leagues.Count == 0)
		{
			Leagues = Constants.leagues;
		}
		foreach (LeagueCup league in Leagues)
		{
			league.minimumaverage = Constants.leagues.First((LeagueCup l) => l.name == league.name).minimumaverage;
		}
	}

	/// <summary>
	/// Returns a new List holding each item's Clone result cast back to T; the input list itself is
	/// not changed.
	/// </summary>
	private IList<T> Clone<T>(IList<T> listToClone) where T : ICloneable
	{
		return listToClone.Select((T item) => (T)item.Clone()).ToList();
	}

	public void InitializeCustomPlayer()
	{
	}

	/// <summary>
	/// Migration blocks run cumulatively in ascending order. A version-1 save passes through all
	/// three; a version-5 save skips the first, then runs the power-up and experience steps and the
	/// inventory and avatar remap. A version-6 save runs only the last.
	/// </summary>
	protected override bool UpgradeCustom(DataSerializerReader data, uint dataVersion)
	{
		if (dataVersion < 2)
		{
			// An empty TeamId returns success at once, so that save also skips the version-6 and
			// version-7 steps below.
			if (CustomPlayer.TeamId == string.Empty)
			{
				return true;
			}
			// Converts the legacy PlayerObject to a PlayerModel and sets a fixed team ID when it
			// has none. It then checks each part's resource path and re-applies the skin colour
			// through the asset database before storing the model as the editor avatar.
			PlayerModel playerModel = PlayerModelLegacyTools.PlayerObjectToPlayerModel(CustomPlayer);
			if (string.IsNullOrEmpty(playerModel.TeamId))
			{
				playerModel.TeamId = "BRIBERIX";
			}
			foreach (AssetData part in playerModel.Parts)
			{
				part.CheckResourcePath();
			}
			playerModel.ChangeSkinColor(Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerAssetDatabase, playerModel.Skin);
			EditorPlayerStore = new PlayerModelStore(playerModel);
		}
		if (dataVersion < 6)
		{
			// Both steps read deprecated fields that are still loaded from the old save.
			InitializePowerups();
			InitializeExperience();
		}
		if (dataVersion < 7)
		{
			// Every database item with buy tier 0 is granted as Available with its default units,
			// except IDs tagged as Happy or Angry variations. Items already in GlobalInventory are
			// skipped, so a rerun adds no duplicates.
			IEnumerable<InventoryItem> freeItems = Singleton<InventoryManager>.Instance.Database.Items.Where((InventoryItem i) => (int)i.buyPrice.tier == 0 && !i.InventoryItemId.Contains("Variation", "Happy") && !i.InventoryItemId.Contains("Variation", "Angry"));
			foreach (InventoryItem item in freeItems)
			{
				InventoryItemDynamic inventoryItemDynamic = new InventoryItemDynamic(item.InventoryItemId.Tags, InventoryItem.States.Available, item.units);
				if (!GlobalInventory.HasItem(inventoryItemDynamic.GetInventoryItemID(), false))
				{
					GlobalInventory.ForceAddItem(inventoryItemDynamic);
				}
			}
			// Every part gets Type "Male", and its Element and variations are mapped from legacy
			// names by category. Unknown names are logged as warnings and left unchanged; parts of
			// unlisted categories only get the Type change.
			for (int i = 0; i < EditorPlayerStore.Parts.Count; i++)
			{
				EditorPlayerStore.Parts[i].assetID.Type = "Male";
				switch (EditorPlayerStore.Parts[i].assetID.Category)
				{
				case "Beard":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "Goatee":
						EditorPlayerStore.Parts[i].assetID.Element = "Beard_7";
						break;
					case "Normal":
						EditorPlayerStore.Parts[i].assetID.Element = "Beard_1";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Beard while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					// Beard colour sits in the first variation; the two known legacy colours are
					// renamed, and any second variation is removed so one remains.
					switch (EditorPlayerStore.Parts[i].assetID.Variations[0])
					{
					case "HairBlackLight":
						EditorPlayerStore.Parts[i].assetID.Variations[0] = "HairDark";
						break;
					case "HairBrownDark":
						EditorPlayerStore.Parts[i].assetID.Variations[0] = "HairBrown";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged BeardColor while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Variations[0]);
						break;
					}
					if (EditorPlayerStore.Parts[i].assetID.Variations.Count > 1)
					{
						EditorPlayerStore.Parts[i].assetID.Variations.RemoveAt(1);
					}
					break;
				case "Eye":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "Blue":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_10";
						break;
					case "Closed":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_8";
						break;
					case "Big":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_13";
						break;
					case "Normal":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_12";
						break;
					case "Asian":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_6";
						break;
					case "Small":
						EditorPlayerStore.Parts[i].assetID.Element = "Eye_2";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Eye while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					// For eyes, only a second variation is overwritten, and only when present; the
					// element was renamed above.
					if (EditorPlayerStore.Parts[i].assetID.Variations.Count > 1)
					{
						EditorPlayerStore.Parts[i].assetID.Variations[1] = "HairDark";
					}
					break;
				case "Hair":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "Bang":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_16";
						break;
					case "Crest":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_19";
						break;
					case "Curly":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_17";
						break;
					case "CurlyLow":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_20";
						break;
					case "Long":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_13";
						break;
					case "Low":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_21";
						break;
					case "Pijo":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_15";
						break;
					case "Rap":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_22";
						break;
					case "Rasta":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_8";
						break;
					case "Slicked":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_18";
						break;
					case "Tip":
						EditorPlayerStore.Parts[i].assetID.Element = "Hair_3";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Hair while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					// Hair colour is renamed only when at least one variation exists.
					if (EditorPlayerStore.Parts[i].assetID.Variations.Count >= 1)
					{
						switch (EditorPlayerStore.Parts[i].assetID.Variations[0])
						{
						case "HairBlackLight":
							EditorPlayerStore.Parts[i].assetID.Variations[0] = "HairDark";
							break;
						case "HairBrownDark":
							EditorPlayerStore.Parts[i].assetID.Variations[0] = "HairBrown";
							break;
						default:
							Debug.LogWarning("[HeadSoccerSlot] Unmanaged HairColor while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Variations[0]);
							break;
						}
					}
					break;
				case "Mouth":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "Teeth":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_14";
						break;
					case "Thin":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_12";
						break;
					case "Big":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_7";
						break;
					case "Horizontal":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_6";
						break;
					case "Normal":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_2";
						break;
					case "Jaw":
						EditorPlayerStore.Parts[i].assetID.Element = "Mouth_1";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Mouth while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					break;
				case "Nose":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "Angular":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_16";
						break;
					case "Short":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_5";
						break;
					case "Long":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_15";
						break;
					case "Wide":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_10";
						break;
					case "Small":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_11";
						break;
					case "Straigth":
						EditorPlayerStore.Parts[i].assetID.Element = "Nose_7";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Nose while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					// Nose variations are discarded and replaced by a single entry holding the
					// editor store's Skin value.
					EditorPlayerStore.Parts[i].assetID.Variations = new StringList();
					EditorPlayerStore.Parts[i].assetID.Variations.Add(EditorPlayerStore.Skin);
					break;
				case "Head":
					switch (EditorPlayerStore.Parts[i].assetID.Element)
					{
					case "HeadAngular":
						EditorPlayerStore.Parts[i].assetID.Element = "Head_1";
						break;
					case "HeadChin":
						EditorPlayerStore.Parts[i].assetID.Element = "Head_2";
						break;
					case "HeadNormal":
						EditorPlayerStore.Parts[i].assetID.Element = "Head_3";
						break;
					case "HeadRound":
						EditorPlayerStore.Parts[i].assetID.Element = "Head_4";
						break;
					case "HeadTriangular":
						EditorPlayerStore.Parts[i].assetID.Element = "Head_5";
						break;
					default:
						Debug.LogWarning("[HeadSoccerSlot] Unmanaged Head while restoring from old game: " + EditorPlayerStore.Parts[i].assetID.Element);
						break;
					}
					break;
				}
				// Each part, whatever its category, is rebuilt in place as a new AssetDataStore
				// from a fresh AssetData made of the edited type, category, element and
				// variations.
				AssetID id = new AssetID(EditorPlayerStore.Parts[i].assetID.Type, EditorPlayerStore.Parts[i].assetID.Category, EditorPlayerStore.Parts[i].assetID.Element, EditorPlayerStore.Parts[i].assetID.Variations.ToList);
				EditorPlayerStore.Parts[i] = new AssetDataStore(new AssetData(id));
			}
		}
		return true;
	}

	/// <summary>
	/// Runs after loading. Negative Gold or Money is reset to zero, so a stored -20 becomes 0.
	/// Dynamic models and parts are then registered with the HeadSoccerDatabase only when their
	/// re-serialized store strings are non-empty.
	/// </summary>
	protected override bool DeserializeCustom(DataSerializerReader data, uint dataVersion, string context)
	{
		if (Gold < 0)
		{
			Gold = 0;
		}
		if (Money < 0)
		{
			Money = 0;
		}
		if (!string.IsNullOrEmpty(PlayerModelDynamicStore))
		{
			Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.AddPlayerModelDynamicData(PlayerModelDynamicList);
		}
		if (!string.IsNullOrEmpty(PlayerModelDynamicPartsStore))
		{
			Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.AddPlayerModelDynamicPartsData(PlayerModelDynamicPartsList);
		}
		return true;
	}

	protected override void SerializeCustom(DataSerializerWriter data, string context)
	{
	}

	/// <summary>
	/// Walks the deprecated lock list by index, so Constants.powerUpsDictionary must use the same
	/// indices. Each false entry fetches its power-up by Type, Category and Element tags, marks it
	/// Available and adds 50 units. Setting the entry true afterwards means a repeated call grants
	/// nothing more for it.
	/// </summary>
	private void InitializePowerups()
	{
		for (int i = 0; i < DEPRECATED_PowerupsLocked.Count; i++)
		{
			if (!DEPRECATED_PowerupsLocked[i])
			{
				List<Tag> tags = new List<Tag>();
				tags.Add(new Tag("Type", "Inventory"));
				tags.Add(new Tag("Category", "Power Up"));
				tags.Add(new Tag("Element", Constants.powerUpsDictionary[i]["privateName"]));
				InventoryItem item = Singleton<InventoryManager>.Instance.Database.GetItem(new InventoryItemID(tags), false);
				item.state = InventoryItem.States.Available;
				GlobalInventory.AddItem(item, POWERUPSFROMINFINITETOCOUNTER);
				DEPRECATED_PowerupsLocked[i] = true;
			}
		}
	}

	/// <summary>
	/// Sums the five legacy skill levels and maps the sum onto LevelXP through the threshold list
	/// below; this needs LevelXP to have at least nine entries.
	/// </summary>
	private void InitializeExperience()
	{
		int levelSum = DEPRECATED_SpeedLevel + DEPRECATED_KickLevel + DEPRECATED_JumpLevel + DEPRECATED_DashLevel + DEPRECATED_PowerLevel;
		List<int> thresholds = new List<int>
		{
			0,
			4,
			9,
			16,
			25,
			36,
			48,
			61,
			75
		};
		// Each threshold met sets LegacyExp to that level's XP. At the first unmet threshold, the
		// sum's fraction of the way from the previous threshold adds that share of the XP gap,
		// truncated. A sum of 12 passes 0, 4 and 9, giving LevelXP[2], then adds (12-9)/(16-9) ≈
		// 0.43 of LevelXP[3]-LevelXP[2]. A sum of 75 or more ends at LevelXP[8] with no
		// interpolation.
		for (int i = 0; i < thresholds.Count; i++)
		{
			if (levelSum >= thresholds[i])
			{
				LegacyExp = Singleton<Blackboard>.Instance.config.serverDataSave.LevelXP[i];
				continue;
			}
			float fraction = (float)(levelSum - thresholds[i - 1]) / (float)(thresholds[i] - thresholds[i - 1]);
			LegacyExp += (int)((float)(Singleton<Blackboard>.Instance.config.serverDataSave.LevelXP[i] - Singleton<Blackboard>.Instance.config.serverDataSave.LevelXP[i - 1]) * fraction);
			break;
		}
	}

	/// <summary>
	/// For every database team, a missing entry gets six new challenges, neither completed nor
	/// shown, and an existing list is trimmed from the end to six. Shorter lists are not padded,
	/// and entries for teams absent from the database are left untouched.
	/// </summary>
	private void InitializeChallenges()
	{
		foreach (TeamModel team in Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams)
		{
			if (!Challenges.ContainsKey(team.ID))
			{
				Challenges.Add(team.ID, new ChallengeList());
				for (int i = 0; i < 6; i++)
				{
					Challenge item = new Challenge
					{
						Completed = false,
						Showed = false
					};
					Challenges[team.ID].Add(item);
				}
				continue;
			}
			// Removing from the back keeps the remaining indices valid; a list of 8 loses index 7,
			// then index 6.
			for (int index = Challenges[team.ID].Count - 1; index >= 6; index--)
			{
				Challenges[team.ID].RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// Public way to rerun the challenge check, since post-init only builds challenges when the
	/// dictionary is empty.
	/// </summary>
	public void UpdateChallenges()
	{
		InitializeChallenges();
	}

	/// <summary>
	/// Counts leagues whose won flag is set; paired with GetTotalLeagues this gives completed out
	/// of total.
	/// </summary>
	public int GetCompletedLeagues()
	{
		return Leagues.Count((LeagueCup league) => league.won);
	}

	public int GetTotalLeagues()
	{
		return Leagues.Count;
	}

	/// <summary>
	/// Counts tournaments whose won flag is set, the counterpart of GetCompletedLeagues.
	/// </summary>
	public int GetCompletedTournaments()
	{
		return Tournaments.Count((TournamentCup tournament) => tournament.won);
	}

	public int GetTotalTournaments()
	{
		return Tournaments.Count;
	}

	/// <summary>
	/// Sums the first level entries of SkillXP, giving the cumulative experience to reach that
	/// level, and stops at the table's end. With SkillXP [10, 20, 30], level 2 gives 30 and level 5
	/// gives 60; level 0 or below gives 0.
	/// </summary>
	private int GetExperienceByLevel(int level)
	{
		int experience = 0;
		int skillXPCount = Singleton<Blackboard>.Instance.config.serverDataSave.SkillXP.Count;
		for (int j = 0; j < level && j < skillXPCount; j++)
		{
			experience += Singleton<Blackboard>.Instance.config.serverDataSave.SkillXP[j];
		}
		return experience;
	}
}
