/*
 * Stand-in for the Google Play Games plugin's platform (game services). Activate makes it the
 * engine's Social platform. Authenticate signs in the one local user named by the sign-in setting
 * (LocalUserSetting, read at each sign-in; none set: sign-in fails). Achievement progress and
 * leaderboard scores of the signed-in player are kept in the player's record file
 * (PlayerRecordFile); a leaderboard page ranks the best scores of every player recorded on this
 * machine. The UI calls only log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform s_instance;
        private readonly LocalUser m_localUser = new LocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return s_instance ?? (s_instance = new PlayGamesPlatform()); }
        }

        public ILocalUser localUser
        {
            get { return m_localUser; }
        }

        /// <summary>The configuration holds nothing here; a platform already made (and its sign-in) is kept.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Log(s_instance == null ? "initialized" : "already initialized");
            s_instance = s_instance ?? new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Log("activated");
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            LocalUserSetting user = LocalUserSetting.Read();
            if (!m_localUser.authenticated || user != null && user.Id != m_localUser.id)
            {
                if (user != null)
                {
                    m_localUser.id = user.Id;
                    m_localUser.userName = user.Name;
                    m_localUser.authenticated = true;
                    PlayerRecordFile.Read(user.Id, user.Name).Write();
                }
                Log(user == null ? "sign-in failed: no local user set" : "signed in " + user.Id);
            }
            if (callback != null)
            {
                callback(m_localUser.authenticated);
            }
        }

        public bool IsAuthenticated()
        {
            return m_localUser.authenticated;
        }

        /// <summary>Raises the achievement's progress (100 unlocks it); progress never goes back.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool done = Record(record =>
            {
                double old;
                record.Achievements.TryGetValue(achievementID, out old);
                record.Achievements[achievementID] = Math.Max(old, Math.Min(progress, 100.0));
            });
            Log(string.Format("ReportProgress {0} {1}: {2}", achievementID, progress, done));
            if (callback != null)
            {
                callback(done);
            }
        }

        /// <summary>Keeps the player's best score on the board.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool done = Record(record =>
            {
                long old;
                record.Scores[board] = record.Scores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
            });
            Log(string.Format("ReportScore {0} on {1}: {2}", score, board, done));
            if (callback != null)
            {
                callback(done);
            }
        }

        public void ShowLeaderboardUI()
        {
            Log("ShowLeaderboardUI (all leaderboards)");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Log("ShowLeaderboardUI " + leaderboardId);
        }

        /// <summary>The page the token names, rowCount rows long; not valid when nobody is signed in.</summary>
        public void LoadMoreScores(ScorePageToken token, int rowCount, Action<LeaderboardScoreData> callback)
        {
            if (!m_localUser.authenticated)
            {
                callback(new LeaderboardScoreData(false, new IScore[0], null, null));
                return;
            }
            List<PlayGamesScore> ranked = Ranking(token.LeaderboardId);
            IScore[] page = ranked.Skip(token.Start).Take(rowCount).Cast<IScore>().ToArray();
            int prev = Math.Max(token.Start - rowCount, 0);
            int next = token.Start + rowCount;
            callback(new LeaderboardScoreData(true, page,
                token.Start > 0 ? new ScorePageToken(token.LeaderboardId, prev) : null,
                next < ranked.Count ? new ScorePageToken(token.LeaderboardId, next) : null));
        }

        /// <summary>The profiles of the given players recorded on this machine.</summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            IUserProfile[] users = PlayerRecordFile.ReadAll().Where(r => userIDs.Contains(r.Id))
                .Select(r => (IUserProfile)new UserProfile(r.Name, r.Id, false, Texture2D.blackTexture)).ToArray();
            if (callback != null)
            {
                callback(users);
            }
        }

        private bool Record(Action<PlayerRecordFile> change)
        {
            if (!m_localUser.authenticated)
            {
                return false;
            }
            PlayerRecordFile record = PlayerRecordFile.Read(m_localUser.id, m_localUser.userName);
            change(record);
            record.Write();
            return true;
        }

        private static List<PlayGamesScore> Ranking(string board)
        {
            List<PlayGamesScore> ranked = new List<PlayGamesScore>();
            foreach (PlayerRecordFile record in PlayerRecordFile.ReadAll().Where(r => r.Scores.ContainsKey(board)).OrderByDescending(r => r.Scores[board]))
            {
                ranked.Add(new PlayGamesScore(board, record.Scores[board], record.Id, ranked.Count + 1));
            }
            return ranked;
        }

        private static void Log(string message)
        {
            Debug.Log("[PlayGames] " + message);
        }

        private sealed class PlayGamesScore : IScore
        {
            public PlayGamesScore(string leaderboardID, long value, string userID, int rank)
            {
                this.leaderboardID = leaderboardID;
                this.value = value;
                this.userID = userID;
                this.rank = rank;
            }

            public string leaderboardID { get; set; }

            public long value { get; set; }

            public string userID { get; private set; }

            public int rank { get; private set; }
        }
    }
}
