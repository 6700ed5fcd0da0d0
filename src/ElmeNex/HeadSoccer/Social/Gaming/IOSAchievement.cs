/*
 * Holds one iOS achievement record. Its constructors fill the inherited fields like
 * GoogleAchievement's do, except that a common name is always required.
 */
using UnityEngine;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
    /// <summary>
    /// Class for create IOS Achievements
    /// </summary>
    public class IOSAchievement : Achievement
    {
        
        #region Public API

        public IOSAchievement ()
        {            
        }

        /// <summary>
        /// Value defaults to 0 and the achievement to not incremental.
        /// </summary>
        public IOSAchievement (string ID, string commonName,long value = 0, bool isIncremental = false)
        {
            AchievementID = ID;
            CommonName = commonName;
            IsIncremental = isIncremental;
            Value = value;
        }

        #endregion
    }
}
