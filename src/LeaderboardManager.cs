/*
 * Keeps the player's career counters (matches played, won matches, leagues, cups, goals and
 * division) in the Blackboard save slot and sends each change to the platform leaderboards through
 * an ISocialGaming service from SocialGamingFactory. Init has to run first: it reads the stored
 * SocialGamingSave config, starts a coroutine that may replace it with a newer server copy, builds
 * the social service, and registers the achievements and leaderboards listed in the config with
 * Game Center. Leaderboard pages are requested through the social service, or through
 * PlayGamesPlatform when paging with tokens kept per leaderboard id. Loaded pages are collected in
 * leaderboardScores and announced through the loaded and error events.
 */
using DebugTools;
using DG.Tweening;
using ElmeNex.Core.Utils;
using ElmeNex.HeadSoccer.Social.Gaming;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnitySocialGaming.Data;

public class LeaderboardManager : PersistentSingleton<LeaderboardManager> {
    /// <summary>
    /// Key under which Init reads the config and LoadServerFile rewrites it when the server copy
    /// has a higher version.
    /// </summary>
    private const string SAVE_NAME = "SocialGamingSave";
    private const string serverURL = "https://social-prod.example/SocialGamingSave.json";

    public ILocalUser localUser => Social.localUser;

    private SocialGamingSave socialGamingSave = null;
    public SocialGamingSave SocialGamingSave => socialGamingSave;

    /// <summary>
    /// Last score the player was given; InitializeLeaderboard centers its page on this rank and
    /// falls back to rank 1 while it is null.
    /// </summary>
    private GK_Score UserPlayerScore = null;

    private List<ILeaderboard> leaderboards = new List<ILeaderboard>();

    #region SocialGaming
    ISocialGaming social = null;
    #endregion

    /// <summary>
    /// Scores per leaderboard id, written by LoadScore; each successful page replaces the entry for
    /// that id rather than merging with it.
    /// </summary>
    public Dictionary<string, List<IScore>> leaderboardScores = new Dictionary<string, List<IScore>>();
    /// <summary>
    /// Paging cursors per leaderboard id. LoadMoreScoresLeaderboard reports an error for any id
    /// that has no entry here.
    /// </summary>
    private Dictionary<string, TokenData> leaderboardScoreData = new Dictionary<string, TokenData>();

    /// <summary>
    /// Mutable pair of Play Games page tokens, so that one paging direction can advance without
    /// changing the other.
    /// </summary>
    private class TokenData {
        public ScorePageToken NextPageToken;
        public ScorePageToken PrevPageToken;

        public TokenData(ScorePageToken nextPageToken, ScorePageToken prevPageToken) {
            this.NextPageToken = nextPageToken;
            this.PrevPageToken = prevPageToken;
        }
    }

    public delegate void GetLeaderboardSucceeded(GK_Leaderboard leaderboard);
    public event GetLeaderboardSucceeded OnGetLeaderboardSucceded;

    public delegate void GetLeaderboardFailed();
    public event GetLeaderboardFailed OnGetLeaderboardFailed;

    public delegate void GetMoreScoresSucceeded(GK_Leaderboard leaderboard);
    public event GetMoreScoresSucceeded OnGetMoreScoresSucceded;

    public event Action<string> OnLeaderboardError;
    public event Action<string, IScore[]> OnLeaderboardLoaded;
    public event Action<IUserProfile[]> OnUsersLoaded;

    /// <summary>
    /// LoadServerFile picks between these two URLs using Blackboard.development.
    /// </summary>
    private string socialGamingURL = "https://social-prod.example/SocialGamingSave.json";
    private string socialGamingURLDevelopment = "https://social-int.example/SocialGamingSave.json";

    #region PUBLIC_FUNCTIONS
    /// <summary>
    /// socialGamingSave must be retrieved before the config lists below are filtered. The server
    /// fetch only starts here; its result arrives later, after this method has returned, and may
    /// swap the config then.
    /// </summary>
    public void Init() {
        Debugger.LogInfo("Initializing LeaderboardManager Manager...");

        DataStore<SocialGamingSave> dataStore = new DataStore<SocialGamingSave>();
        socialGamingSave = dataStore.Retrieve(SAVE_NAME);
        StartCoroutine(LoadServerFile());
        #region SocialGaming

        social = SocialGamingFactory.Build(false);

        // Config entries are split by an exact, case-sensitive match on their type string, and
        // only each entry's iosID is passed to GameCenterManager.
        List<SocialGamingConfig> achievements = socialGamingSave.socialGamingConfig.Where(l => l.type == "Achievement").ToList();
        foreach (SocialGamingConfig achievement in achievements) {
            GameCenterManager.RegisterAchievement(achievement.iosID);
        }
        List<SocialGamingConfig> leaderboards = socialGamingSave.socialGamingConfig.Where(l => l.type == "Leaderboard").ToList();
        foreach (SocialGamingConfig leaderboard in leaderboards) {
            GameCenterManager.GetLeaderboard(leaderboard.iosID);
        }

        #endregion

        Debugger.LogInfo("Initialized LeaderboardManager Manager.");
    }
    #endregion



    #region GameCenterEvents
    #endregion

    /// <summary>
    /// The counter properties read and write the Blackboard slot directly. Their setters are
    /// private, so only the post methods below change them, and each setter calls Save(3) before
    /// reporting. Matches played is saved but is not sent to any leaderboard.
    /// </summary>
    public int currentMatchesPlayed {
        get => Singleton<Blackboard>.Instance.slot.MatchesPlayed;
        private set {
            Singleton<Blackboard>.Instance.slot.MatchesPlayed = value;
            Singleton<Blackboard>.Instance.Save(3);
        }
    }

    /// <summary>
    /// The ++ in postWonMatchedIncreasingByOne reads the slot, adds one and writes it back through
    /// this setter, which then submits the new total.
    /// </summary>
    public int currentWonMatches {
        get => Singleton<Blackboard>.Instance.slot.WonMatches;
        private set {
            Singleton<Blackboard>.Instance.slot.WonMatches = value;
            Singleton<Blackboard>.Instance.Save(3);
            ReportScoreWonMatches(Singleton<Blackboard>.Instance.slot.WonMatches);
        }
    }

    public int currentLeagues {
        get => Singleton<Blackboard>.Instance.slot.StartedLeagues;
        private set {
            Singleton<Blackboard>.Instance.slot.StartedLeagues = value;
            Singleton<Blackboard>.Instance.Save(3);
            ReportScoreWonLeagues(Singleton<Blackboard>.Instance.slot.StartedLeagues);
        }
    }

    public int currentCups {
        get => Singleton<Blackboard>.Instance.slot.StartedTournaments;
        private set {
            Singleton<Blackboard>.Instance.slot.StartedTournaments = value;
            Singleton<Blackboard>.Instance.Save(3);
            ReportScoreWonCups(Singleton<Blackboard>.Instance.slot.StartedTournaments);
        }
    }

    public int currentGoals {
        get => Singleton<Blackboard>.Instance.slot.Goals;
        private set {
            Singleton<Blackboard>.Instance.slot.Goals = value;
            Singleton<Blackboard>.Instance.Save(3);
            ReportScoreTopGoals(Singleton<Blackboard>.Instance.slot.Goals);
        }
    }

    /// <summary>
    /// Packs the division id, zero-padded to 9 digits, in front of the score, zero-padded to 10
    /// digits, so a leaderboard ranks by division first and by score second. Example: division 3
    /// with score 1500 gives "000000003" + "0000001500", which parses to 30000001500.
    /// </summary>
    public long currentDivisionScore {
        get {
            return long.Parse(Singleton<Blackboard>.Instance.slot.HighestDivisionReachedID.ToString("D9") + Singleton<Blackboard>.Instance.slot.ScoreDivision.ToString("D10"));
        }
        set {
            // Reverses the packing: the value is padded back to 19 digits, the first 9 become the
            // division id and the last 10 become the score. Example: 30000001500 becomes
            // "0000000030000001500", giving division 3 and score 1500.
            Singleton<Blackboard>.Instance.slot.HighestDivisionReachedID = int.Parse(value.ToString("D19").Substring(0, 9));
            Singleton<Blackboard>.Instance.slot.ScoreDivision = int.Parse(value.ToString("D19").Substring(9));
            Singleton<Blackboard>.Instance.Save(3);
            ReportScoreDivisions(value);
        }
    }

    public void postMatchedIncreasingByOne() {
        currentMatchesPlayed++;
    }

    public void postWonMatchedIncreasingByOne() {
        currentWonMatches++;
    }

    public void postWonLeagueIncreasingByOne() {
        currentLeagues++;
    }

    public void postWonCupIncreasingByOne() {
        currentCups++;
    }

    public void postGoalsScoredIncreasingByNumber(int number) {
        currentGoals += number;
    }

    public void postDivision(int DivisionID, int Score) {
        // Clamping to zero or above keeps a minus sign out of the D10 text. Example: division 3
        // with score -20 packs as 30000000000.
        int score = Mathf.Clamp(Score, 0, int.MaxValue);
        currentDivisionScore = long.Parse(DivisionID.ToString("D9") + score.ToString("D10"));
    }

    /// <summary>
    /// Request to refresh the leaderboards.
    /// </summary>
    public void RefreshLeaderboards() {
        if (socialGamingSave == null) {
            Debugger.LogError("[AUTH] - Trying to refresh leaderboards without loading socil gaming save data before.");
            Init();
            return;
        }
    }
    /// <summary>
    /// Asks the Unity Social API for the profiles of every user id in the given scores, then raises
    /// OnUsersLoaded with the profiles it returns.
    /// </summary>
    public void LoadUsers(IScore[] scores) {
        Social.LoadUsers(scores.Select(score => score.userID).ToArray(), users => {
            OnUsersLoaded(users);
        });
    }
    /// <summary>
    /// FriendsOnly maps to a friends-only collection and every other UserScope maps to Global. The
    /// time span is always all-time. When the service is not built yet, Init runs instead and this
    /// request is not retried.
    /// </summary>
    public void LoadScores(string leaderboardId, int startIndex, int lenght, UserScope userScope) {
        if (social != null) {
            Debugger.LogError("Loading more scores...");
            GK_CollectionType collectionType = (userScope == UserScope.FriendsOnly) ? GK_CollectionType.FriendsOnly : GK_CollectionType.Global;
            social.LoadScores(leaderboardId, startIndex, lenght, GK_TimeSpan.AllTime, collectionType);
        } else {
            Debugger.LogError("Initializing leaderboard...");
            Init();
        }
    }

    /// <summary>
    /// Asks the service for the player's own leaderboard entry.
    /// </summary>
    private void GetUserPlayerPositionInLeaderboard(string leaderboardId) {
        social.GetUserScoreInLeaderboard(leaderboardId);
    }

    /// <summary>
    /// Stores the player's score so that the next InitializeLeaderboard call centers its page on
    /// this rank.
    /// </summary>
    private void GameKitServices_OnGetUserScoreSucceded(GK_Score userScore) {
        Debug.LogError("User player is ranked " + userScore.Rank);
        UserPlayerScore = userScore;
    }

    /// <summary>
    /// Request to load a specific leaderboard by id.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void InitializeLeaderboard(string id, int numScores, UserScope userScope) {
        if (social != null) {
            Debugger.LogError("Loading leaderboard...");
            GK_CollectionType collectionType = GK_CollectionType.Global;
            if (userScope == UserScope.FriendsOnly) {
                collectionType = GK_CollectionType.FriendsOnly;
            }
            // The page starts five places above the player's rank but never below 1. Rank 12 gives
            // start 7, while rank 3 or an unknown rank gives start 1. The page length is fixed at
            // 10.
            int rank = (UserPlayerScore != null) ? UserPlayerScore.Rank : 1;
            int start = Mathf.Clamp(rank - (10 / 2), 1, int.MaxValue);
            int lenght = 10;
            Debug.LogError("Will get leaderboard info centered in the position " + rank + " and starting in " + start);
            social.GetLeaderboard(id, start, lenght, GK_TimeSpan.AllTime, collectionType);
        } else {
            Debugger.LogError("Initializing leaderboard...");
            Init();
        }
    }

    /// <summary>
    /// Forwards the failure only when OnGetLeaderboardFailed has subscribers; the null check keeps
    /// an empty event from being invoked.
    /// </summary>
    private void OnGetLeaderboardFailedHandler() {
        Debugger.LogError("Error getting the leaderboards.");
        if (OnGetLeaderboardFailed != null) {
            OnGetLeaderboardFailed();
        }
    }

    /// <summary>
    /// Logs the fetched id and passes the leaderboard on to OnGetLeaderboardSucceded subscribers,
    /// if there are any.
    /// </summary>
    private void OnGetLeaderboardSuccededHandler(GK_Leaderboard leaderboard) {
        Debugger.LogError("Leaderboard successfully fetched with ID: " + leaderboard.Id);
        if (OnGetLeaderboardSucceded != null) {
            Debugger.LogError("Notifying...");
            OnGetLeaderboardSucceded(leaderboard);
        }
    }

    /// <summary>
    /// Passes an extra page of scores on to OnGetMoreScoresSucceded subscribers, if there are any.
    /// </summary>
    private void OnGetMoreScoresSucceededHandler(GK_Leaderboard leaderboard) {
        Debugger.LogError("More scores fetched for leaderboard of ID: " + leaderboard.Id);
        if (OnGetMoreScoresSucceded != null) {
            Debugger.LogError("Notifying...");
            OnGetMoreScoresSucceded(leaderboard);
        }
    }

    /// <summary>
    /// Pages from the stored token in the chosen direction. An unknown id and a null token both end
    /// in LoadScore(false), which raises OnLeaderboardError. On a valid response only the token for
    /// the direction that was paged is replaced, so forward and backward paging keep separate
    /// cursors.
    /// </summary>
    public void LoadMoreScoresLeaderboard(string leaderboard, bool nextPage, int startIndex, int numOfRows) {
        Debug.Log("LeaderboardScoreData " + leaderboard + " exist? " + leaderboardScoreData.ContainsKey(leaderboard).ToString());
        if (!leaderboardScoreData.ContainsKey(leaderboard)) {
            LoadScore(false, leaderboard, new IScore[0]);
            return;
        }
        ScorePageToken token = (nextPage) ? leaderboardScoreData[leaderboard].NextPageToken : leaderboardScoreData[leaderboard].PrevPageToken;
        if (token != null) {
            PlayGamesPlatform.Instance.LoadMoreScores(token, numOfRows, (success) => {
                Debug.Log("Load more scores info: " + success.ToString());
                Debug.Log("Load more scores success? " + success.Valid);
                if (success.Valid) {
                    if (nextPage) {
                        leaderboardScoreData[leaderboard].NextPageToken = success.NextPageToken;
                    } else {
                        leaderboardScoreData[leaderboard].PrevPageToken = success.PrevPageToken;
                    }
                }
                // The scores are passed on whether or not the response was valid; LoadScore
                // ignores them when isLoaded is false.
                LoadScore(success.Valid, leaderboard, success.Scores);
            });
        } else {
            LoadScore(false, leaderboard, new IScore[0]);
        }
    }

    /// <summary>
    /// On success the new page is appended to the scores of the leaderboard that GetLeaderboard
    /// finds, or to an empty list if none matches. The combined list then replaces any earlier
    /// entry for that id, so pages held only in leaderboardScores are not carried over. On failure
    /// the only effect is OnLeaderboardError with the id.
    /// </summary>
    private void LoadScore(bool isLoaded, string id, IScore[] scores) {
        ILeaderboard leaderboard = GetLeaderboard(id);

        if (isLoaded) {
            List<IScore> oldScores = new List<IScore>((leaderboard != null) ? leaderboard.scores : new IScore[0]);
            oldScores.AddRange(scores);
            if (leaderboardScores.ContainsKey(id)) {
                leaderboardScores[id] = oldScores;
            } else {
                leaderboardScores.Add(id, oldScores);
            }
            if (OnLeaderboardLoaded != null) {
                OnLeaderboardLoaded(id, oldScores.ToArray());
            }
        } else {
            if (OnLeaderboardError != null) {
                OnLeaderboardError(id);
            }
        }
    }

    private void ReportScoreWonMatches(int numberMatches) {
        // Nothing is submitted unless the service exists and the user is authenticated.
        if (social != null && social.IsUserAuthenticated()) {
            social.SubmitToLeaderBoard("wonmatches", numberMatches);
            // The first-victory achievement is unlocked only while the slot's FirstVictory flag is
            // false. The flag is then set, so later wins skip the unlock.
            if (!Singleton<Blackboard>.Instance.slot.FirstVictory) {
                social.UnlockAchievement("firstVictory");
                Singleton<Blackboard>.Instance.slot.FirstVictory = true;
            }
        }
    }

    private void ReportScoreWonLeagues(int numberLeagues) {
        if (social != null && social.IsUserAuthenticated()) {
            social.SubmitToLeaderBoard("wonleagues", numberLeagues);
        }
    }

    private void ReportScoreWonCups(int numberCups) {
        if (social != null && social.IsUserAuthenticated()) {
            social.SubmitToLeaderBoard("woncups", numberCups);
        }
    }

    /// <summary>
    /// Receives the packed division-and-score value built by currentDivisionScore.
    /// </summary>
    private void ReportScoreDivisions(long score) {
        if (social != null && social.IsUserAuthenticated()) {
            social.SubmitToLeaderBoard("divisions", score);
        }
    }

    /// <summary>
    /// Returns early unless the user is authenticated. Unlike the other reports, it passes a
    /// callback, and that callback only logs the outcome.
    /// </summary>
    private void ReportScoreTopGoals(int numberGoals) {
        if (social == null || !social.IsUserAuthenticated()) {
            return;
        }
        Debugger.LogDebug("Player is logged. Checking the top score goals achievement...");
        social.SubmitToLeaderBoard("topscorer", numberGoals, (success) => {
            if (success) {
                Debugger.LogDebug("Score Top Goals -- Report Score submitted correctly to Play Services");
            } else {
                Debugger.LogError("Score Top Goals -- Report Score submitted correctly to Play Services but not success");
            }
        });
    }

    /// <summary>
    /// Fetches the config JSON from the development or production URL and parses it. The local copy
    /// is replaced and stored under SAVE_NAME only when the fetched version is strictly higher. A
    /// failed parse leaves the local copy in place. RefreshLeaderboards runs at the end in every
    /// case.
    /// </summary>
    private IEnumerator LoadServerFile() {

        string fetchURL = Singleton<Blackboard>.Instance.development ? socialGamingURLDevelopment : socialGamingURL;
        Debug.Log("Fetching Social Gaming Save from: " + fetchURL);
        // We get the social gaming save from the server
        WWW www = new WWW(fetchURL);
        // Yielding the WWW object suspends the coroutine until the request has finished.
        yield return www;

        DataStore<SocialGamingSave> dataStore = new DataStore<SocialGamingSave>();
        SocialGamingSave socialGamingSaveAux;
        try {
            // Any parse exception is turned into null, so an empty or malformed response takes the
            // warning branch below.
            socialGamingSaveAux = dataStore.RetrieveDirecltyFormTextFile(www.text);
        } catch (Exception) {
            socialGamingSaveAux = null;
        }
        www.Dispose();

        if (socialGamingSaveAux != null) {
            if (socialGamingSaveAux.version > socialGamingSave.version) {
                //We need to update the local storage
                socialGamingSave = socialGamingSaveAux;
                dataStore.Store(socialGamingSave, SAVE_NAME);
            }
        } else {
            Debugger.LogWarning("Unable to fetch SocialGamingSave from the internet...");
        }

        //Refresh leaderboards after loading social gaming save
        RefreshLeaderboards();
    }

    #region GET_DATA
    /// <summary>
    /// Returns null when no leaderboard with this id is known.
    /// </summary>
    public IScore GetUserScore(string leaderboardid) {
        ILeaderboard leaderboard = GetLeaderboard(leaderboardid);
        return (leaderboard != null) ? leaderboard.localUserScore : null;
    }

    /// <summary>
    /// Returns null for a null or empty id; otherwise returns the first leaderboard whose id is
    /// exactly equal to it.
    /// </summary>
    public ILeaderboard GetLeaderboard(string id) {
        return (leaderboards != null && !string.IsNullOrEmpty(id)) ? leaderboards.FirstOrDefault(leaderboard => leaderboard.id.Equals(id)) : null;
    }

    public bool IsLeaderboardExists(string id) {
        return (GetLeaderboard(id) != null);
    }
    #endregion
}
