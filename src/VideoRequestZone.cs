/*
 * Where a rewarded video is asked for (cast from 1 and 2 by RetryVideoPopup: Skills, Shop).
 */
public enum VideoRequestZone
{
    PlayerEditor,
    Skills,
    Shop,
    DailyReward,
    Score,
    Match
}
