/* Stand-in for the engine's social platform interfaces (users, scores, leaderboards, the platform). */
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        Global,
        FriendsOnly
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
    }

    public interface IScore
    {
        long value { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; }
        IScore localUserScore { get; }
        IScore[] scores { get; }
    }

    /// <summary>What Social hands on to: the signed-in platform (an SDK sets Social.Active).</summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}
