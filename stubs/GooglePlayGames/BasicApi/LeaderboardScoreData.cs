/*
 * Stand-in for the Google Play Games plugin's leaderboard page (game services): one page of scores
 * from PlayGamesPlatform.LoadMoreScores and the tokens of the pages before and after it (null at
 * either end), and the token itself.
 */
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(bool valid, IScore[] scores, ScorePageToken prevPageToken, ScorePageToken nextPageToken)
        {
            Valid = valid;
            Scores = scores;
            PrevPageToken = prevPageToken;
            NextPageToken = nextPageToken;
        }

        public bool Valid { get; private set; }

        public IScore[] Scores { get; private set; }

        public ScorePageToken PrevPageToken { get; private set; }

        public ScorePageToken NextPageToken { get; private set; }
    }

    /// <summary>Names a page: a leaderboard and the rank index its first row starts at.</summary>
    public class ScorePageToken
    {
        internal ScorePageToken(string leaderboardId, int start)
        {
            LeaderboardId = leaderboardId;
            Start = start;
        }

        internal string LeaderboardId { get; private set; }

        internal int Start { get; private set; }
    }
}
