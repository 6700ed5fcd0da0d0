using System;

public class SaveGUIInfo
{
    public SaveGUIInfo(ConflictSaveInfo conflictInfo)
    {
        conflictSaveInfo = conflictInfo;
    }

    public ConflictSaveInfo conflictSaveInfo
    {
        get;
        private set;
    }

    public struct ConflictSaveInfo
    {
        public DateTime dateTime;
        public string deviceName;
        public int completedLeagues;
        public int totalLeagues;
        public int completedTournaments;
        public int totalTournaments;
        public int userLevel;
        public bool isRemote;
    }
}
