/* Stand-in for the iOS native plugin's GameKit enums; the game spells some values two ways, which name the same value. */
public enum GK_TimeSpan
{
    AllTime,
    ALL_TIME = AllTime
}

public enum GK_CollectionType
{
    Global,
    FriendsOnly,
    GLOBAL = Global,
    Public = Global,
    SOCIAL = FriendsOnly
}
