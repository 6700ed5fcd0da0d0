/*
 * Game-service facade for login, player names, leaderboards, achievements and banners; login and
 * score submission can report their outcome through Action<bool> callbacks.
 */
using System;

namespace ElmeNex.HeadSoccer.Social.Gaming
{
	public interface ISocialGaming
	{
		bool LoginToService();

		/// <summary>
		/// Overload that also takes a callback receiving the bool outcome; both forms return a
		/// bool.
		/// </summary>
		bool LoginToService(Action<bool> loginCallback);

		bool IsUserAuthenticated();

		bool IsUserLoginIn();

		string GetServiceName();

		string GetUserNickName();

		string GetUserFullName();

		void ShowLeaderBoard(string leaderBoardTable = "");

		/// <summary>
		/// The value is typed object, so the implementation decides which score types it accepts;
		/// the callback is optional.
		/// </summary>
		void SubmitToLeaderBoard(string leaderBoardID, object value, Action<bool> submitCallback = null);

		void UnlockAchievement(string achievementCommonName);

		void ResetAchievement(string achievementCommonName = null);

		void GetUserScoreInLeaderboard(string leaderboardID);

		/// <summary>
		/// Has the same parameter list as LoadScores; collection defaults to
		/// GK_CollectionType.Public.
		/// </summary>
		void GetLeaderboard(string leaderBoardId, int startIndex, int length, GK_TimeSpan timeSpan, GK_CollectionType collection = GK_CollectionType.Public);

		void LoadScores(string leaderboardId, int startIndex, int lenght, GK_TimeSpan timeSpan, GK_CollectionType collection = GK_CollectionType.Public);

		void ShowBanner(string title, string message);
	}
}
