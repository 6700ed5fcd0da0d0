using System;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
    /// <summary>
    /// Base class for platform achievements
    /// </summary>
    public abstract class Achievement
    {
        public string AchievementID;
        public string CommonName;
        public bool IsIncremental;
        public long Value;
        public Action<bool> AchievementUnlockCallback;
    }
}
