/*
 * Stand-in for the iOS native plugin's GameCenterManager: keeps the leaderboards asked for (each one
 * kept by id); a registered achievement is not kept, as nothing reads it. Nothing here signs in to
 * Game Center, so no scores are loaded.
 */
using System.Collections.Generic;

public static class GameCenterManager
{
    private static readonly Dictionary<string, GK_Leaderboard> leaderboards = new Dictionary<string, GK_Leaderboard>();

    public static void RegisterAchievement(string achievementId)
    {
    }

    public static GK_Leaderboard GetLeaderboard(string leaderboardId)
    {
        leaderboardId = leaderboardId ?? string.Empty;
        if (!leaderboards.TryGetValue(leaderboardId, out GK_Leaderboard leaderboard))
            leaderboards[leaderboardId] = leaderboard = new GK_Leaderboard(leaderboardId);
        return leaderboard;
    }
}
