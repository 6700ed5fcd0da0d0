/*
 * Holds one Google Play achievement record, filling the inherited fields and supplying
 * DefaultCallback, which logs success or failure of a submission.
 */
using DebugTools;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
    /// <summary>
    /// Class for create Google Play Achievements
    /// </summary>
    public class GoogleAchievement : Achievement {

        #region Public API

        public GoogleAchievement ()
        {            
        }

        /// <summary>
        /// Only the ID is required; the defaults are no common name, a value of 0 and not
        /// incremental.
        /// </summary>
        public GoogleAchievement (string ID, string commonName = null, long value = 0, bool isIncremental = false)
        {
            AchievementID = ID;
            CommonName = commonName;
            IsIncremental = isIncremental;
            Value = value;
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// GooglePlayServices.UnlockAchievement passes this method to ReportProgress when no
        /// AchievementUnlockCallback is set.
        /// </summary>
        public void DefaultCallback(bool success)
        {
            if (success)
            {
                Debugger.LogDebug("GoogleAchievement: " + AchievementID + " - Succesfully submited");
            }
            else
            {
                Debugger.LogDebug("GoogleAchievement: " + AchievementID + " - Failed submission");

            }
        }

        #endregion
    }
}
