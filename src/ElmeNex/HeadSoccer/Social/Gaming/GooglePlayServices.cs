/*
 * Adapts the Google Play Games platform to ISocialGaming, using the SocialGamingSave loaded by the
 * base class to turn common names into Google IDs. The constructor configures and activates the
 * platform and then subscribes to the data-loaded event. Achievement unlocks, leaderboard display
 * and score submission each require SocialDataLoaded and an authenticated user, and then look up a
 * config entry by common name and type. The banner, reset and leaderboard-query methods return
 * without doing anything.
 */
using UnityEngine.SocialPlatforms.GameCenter;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
    using System;
    using System.Linq;
    using DebugTools;
    using UnityEngine;

    /// <summary>
    /// Class for google play module managin
    /// </summary>
    public class GooglePlayServices : SocialGamingDataInitializer, ISocialGaming
    {
        /// <summary>
        /// Set to true while the parameterless LoginToService waits for its callback, and reset to
        /// false inside that callback.
        /// </summary>
        protected bool isUserLoginIn;

        public  GooglePlayServices (bool enableLogging = false)
        {
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = enableLogging;
            isUserLoginIn = false;
            GooglePlayGames.PlayGamesPlatform.Activate ();

            // The base constructor has already finished by now, so DataLoaded only sees loads that
            // happen after construction.
            OnSocialDataLoaded += DataLoaded;
        }

        #region Public API
        public SocialGamingSave GetSocialGamingSave ()
        {
            return socialGamingSave;
        }

        public void SetSocialGamingSave (SocialGamingSave socialGamingSave)
        {
            this.socialGamingSave = socialGamingSave;
        }

        public void DataLoaded (string data)
        {
            Debugger.LogDebug ("ElmeNex.HeadSoccer.Social.Gaming - Google Play Games Services correctly initialized.");
        }

        public bool LoginToService()
        {
            // Returns false at once if a previous parameterless login is still pending.
            if (isUserLoginIn)
                return false;
            
            Debugger.LogDebug("ElmeNex.HeadSoccer.Social.Gaming - Logging to Service");

            bool resultado = false;
            try
            {
                isUserLoginIn = true;

                GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((success) => 
                   {
                       resultado = success;
                       isUserLoginIn = false;
                   });

                // resultado is read here right after Authenticate returns, so it holds the
                // callback's value only if the callback has already run; otherwise it is still
                // false.
                Debugger.LogDebug("ElmeNex.HeadSoccer.Social.Gaming - Succesfully logged: " + resultado);
                return resultado;
            }
            catch (Exception ex)
            {
                Debugger.LogError(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Has no pending-login guard. Returning true only means the request was started; the real
        /// outcome arrives through loginCallback.
        /// </summary>
        public bool LoginToService(Action<bool> loginCallback)
        {
                        
            Debugger.LogDebug("ElmeNex.HeadSoccer.Social.Gaming - Logging to Service");

            try
            {
                GooglePlayGames.PlayGamesPlatform.Instance.Authenticate(loginCallback);
                return true;
            }
            catch (Exception ex)
            {
                Debugger.LogError(ex.Message);
                return false;
            }

        }

        public void UnlockAchievement (string achievementCommonName)
        {
            if (!SocialDataLoaded || !IsUserAuthenticated ())
            {
                Debugger.LogWarning ("ElmeNex.HeadSoccer.Social.Gaming - Trying to UNLOCK ACHIEVEMENT, but user or socialdata are not logged in");
                return;
            }

            Debugger.LogDebug ("ElmeNex.HeadSoccer.Social.Gaming - Unlocking Achievement " + achievementCommonName);

            // The type string must match the config entry's type exactly ("Achievement" here,
            // "LeaderBoard" for scores).
            var achievement = GetSpecificPlatformAchievement (achievementCommonName, "Achievement");

            if (achievement != null)
            {
                // The config value is reported as progress. The lookup never sets
                // AchievementUnlockCallback, so DefaultCallback is what gets passed here.
                GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress (achievement.AchievementID, achievement.Value, 
                    achievement.AchievementUnlockCallback != null
                        ? achievement.AchievementUnlockCallback
                        : achievement.DefaultCallback);

                Debugger.LogDebug ("ElmeNex.HeadSoccer.Social.Gaming - Unlocking Achievement " + achievementCommonName + " reported.");
            }
            else
            {
                Debugger.LogError ("ElmeNex.HeadSoccer.Social.Gaming - Trying to unlock an invalid Google Achievement. Please use GoogleAchievement type");
            }
        }

        /// <summary>
        /// Returns the first config entry whose commonName and type both match, or null if none
        /// does. CommonName is not copied into the result. Callers check SocialDataLoaded first,
        /// which the base class sets only once socialGamingSave is non-null.
        /// </summary>
        protected GoogleAchievement GetSpecificPlatformAchievement (string achievementCommonName, string type)
        {
            return
                socialGamingSave.socialGamingConfig.Where (p => p.commonName == achievementCommonName && p.type == type).Select (p =>
                    new GoogleAchievement {
                        AchievementID = p.googleID ,
                        Value = p.value,
                        IsIncremental = p.isIncremental
                    }).FirstOrDefault ();
        }

        public void ShowLeaderBoard (string leaderBoard)
        {
            if (!SocialDataLoaded || !IsUserAuthenticated ())
            {
                Debugger.LogWarning ("ElmeNex.HeadSoccer.Social.Gaming - Trying to SHOW LEADERBOARD, but user or socialdata are not logged in");
                return;
            }

            Debugger.LogDebug ("ElmeNex.HeadSoccer.Social.Gaming - Showing LeaderBoard " + leaderBoard);

            // An empty string opens the general leaderboard UI. A null name is not equal to
            // string.Empty, so it takes the specific-board call.
            if (leaderBoard != string.Empty)
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI (leaderBoard);
            } else
            {
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI ();
            }
        }

        public bool IsUserAuthenticated ()
        {
            try
            {
                // A NullReferenceException from the platform is treated as not authenticated.
                return GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ();
            } catch (NullReferenceException ex)
            {
                Debugger.LogError (ex.Message);
                return false;
            }

        }

        /// <summary>
        /// leaderBoardID is a common name; the Google ID comes from the config entry whose type is
        /// "LeaderBoard". If no entry matches, the method returns without logging. value must be
        /// non-null, because its ToString text is parsed.
        /// </summary>
        public void SubmitToLeaderBoard(string leaderBoardID, object value, Action<bool> submitCallback = null)
        {
            if (!SocialDataLoaded || !IsUserAuthenticated())
            {
                Debugger.LogWarning("ElmeNex.HeadSoccer.Social.Gaming - Trying to SUBMIT LEADERBOARD, but user or socialdata are not logged in");
                return;
            }
            Debugger.LogDebug("ElmeNex.HeadSoccer.Social.Gaming - Submitting to LeaderBoard " + leaderBoardID);

            var leaderBoard = GetSpecificPlatformAchievement(leaderBoardID, "LeaderBoard");

            if (leaderBoard != null)
            {
                long result = 0;

                // The value must print as an integer. For example, an int 42 prints "42" and is
                // sent as 42, while a float 3.5 prints "3.5", fails to parse and only logs an
                // error.
                if (Int64.TryParse(value.ToString(), out result))
                {
                    GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(result, leaderBoard.AchievementID, submitCallback);
                    Debugger.LogDebug("ElmeNex.HeadSoccer.Social.Gaming - Submitted to LeaderBoard " + leaderBoardID);
                }
                else
                {
                    Debugger.LogError("ElmeNex.HeadSoccer.Social.Gaming - Wrong value for Report Progress. It must be long");
                }

            }
        }


        public bool IsUserLoginIn()
        {
            return isUserLoginIn;
        }

        public string GetServiceName ()
        {
            return "Google Play Games";
        }

        public string GetUserNickName ()
        {
            // Returns the platform user id, not the display name.
            return GooglePlayGames.PlayGamesPlatform.Instance.localUser.id;
        }

        public string GetUserFullName ()
        {
            return GooglePlayGames.PlayGamesPlatform.Instance.localUser.userName;
        }

        public void ResetAchievement (string achievementCommonName = null)
        {
            return;
        }

        public void ShowBanner (string title, string message)
        {
            return;
        }

        public void GetUserScoreInLeaderboard(string leaderboardID)
        {
            return;
        }

        public void GetLeaderboard (string leaderBoardId, int startIndex, int length, GK_TimeSpan timeSpan, GK_CollectionType collection = GK_CollectionType.SOCIAL)
        {
            return;
        }

        public void LoadScores(string leaderboardId, int startIndex, int lenght, GK_TimeSpan timeSpan, GK_CollectionType collection = GK_CollectionType.SOCIAL)
        {
            return;
        }

        #endregion
    }
}
