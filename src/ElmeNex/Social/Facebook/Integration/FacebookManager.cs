using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using ElmeNex.Core.Debug;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Facebook.Addons;
using ElmeNex.Social.Facebook.Config;
using ElmeNex.Social.Facebook.SaveGame.Data;
using JsonFx.Json;
using UnityEngine;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Social.Facebook.Integration
{
	///	<summary>
	///		-:[ F a c e b o o k M a n a g e r ]:-
	///		Facebook manager class works as middle layer between facebook SDKs and the game
	///	</summary>
	public class FacebookManager
	{
		#region Config

		///	<summary>
		///		Request wish fields when getting app requests
		///	</summary>
		private const string requestFields = "object,action_type,from,message";
		///	<summary>
		///		Max request number sent to Facebook in batch request
		///	</summary>
		private const int batchRequestLimit = 50;

		#endregion

		#region Members

		public event Action<bool> OnInitializedEvent;
		public event Action<bool> OnHideUnityEvent;

		private bool m_isInitializing;
		private bool m_isWaitingForLogout;

		//	Coroutines require a MonoBehaviour to start
		private MonoBehaviour m_owner;

		private bool m_isUserFriendsGetRequestPending;
		private bool m_isUserInvitableFriendsGetRequestPending;

		public event Action<bool> OnUserLoggedInEvent;
		public event Action<bool> OnUserLoggedOutEvent;

		/// <summary>
		/// List of users used by GetFriendsAvatarsByScore and GetScoreLeaderboard
		/// </summary>
		private List<FacebookAddonUserData> m_leaderboard = null;

		private bool m_isLeaderboardRequestPending = false;
		private bool m_isAvatarsByScoreRequestPending = false;

		private bool m_isUserAvatarRequestPending;
		private bool m_isUserNameGetRequestPending;
		private bool m_isUserLocaleGetRequestPending;
		private bool m_isScoreGetRequestPending;
		private bool m_isScoreSendRequestPending;
		private bool m_isWallPostRequestPending;

		/// <summary>
		/// Save on this properties if Unity is on front or back
		/// when the plugin sets isGameShown.  
		/// </summary>
		public bool IsUnityWebVisible { get; private set; }

		public bool IsInitialized { get; private set; }

		public bool IsUserLogged { get { return IsInitialized && FB.IsLoggedIn; } }

		#endregion

		///	<summary>
		///		Constructor
		///	</summary>
		public FacebookManager(MonoBehaviour owner)
		{
			m_owner = owner;
		}

		public void Init(FacebookEnvironmentConfig cfg)
		{
			//Facebook only allows to instantiate one FacebookManager
			//So, when using multiple addons, the singleton must be shared
			if (FB.IsInitialized)
			{
				FB.ActivateApp();
				return;
			}

			if (m_isInitializing)
			{
				Logger.LogWarning("[FacebookManager] OnInit already called and pending...");
				return;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] Init called...");

			if (!IsInitialized)
			{
				m_isInitializing = true;

				FB.Init(OnInitComplete, OnHideUnity);
			}
			else
			{
				OnInitComplete();
			}
		}

		public void Login(bool requestPublishPermissions)
		{
			if (!IsInitialized)
			{
				OnFBLoginComplete(BuildErrorLoginResult("Facebook not initialized!"));
				return;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] Trying to login");
			if (!FB.IsLoggedIn)
			{
				//check internet reachability
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					Logger.LogWarning("[FacebookManager] - Login: Network not reachable");
					OnFBLoginComplete(BuildErrorLoginResult("Network not reachable!"));
					return;
				}

				try
				{
					if (requestPublishPermissions)
						FB.LogInWithPublishPermissions("publish_actions".Split(','), OnFBLoginComplete);
					else
						FB.LogInWithReadPermissions("public_profile,email,user_friends".Split(','), OnFBLoginComplete);
				}
				catch (Exception ex)
				{
					OnFBLoginComplete(BuildErrorLoginResult(ex.Message));
				}
			}
		}

		public bool Logout()
		{
			if (!IsInitialized || m_isWaitingForLogout)
				return false;

			if (IsUserLogged)
			{
				FB.LogOut();
				return true;
			}

			return false;
		}

		internal IEnumerator WaitForLogout()
		{
			m_isWaitingForLogout = true;
			while (FB.IsLoggedIn)
				yield return new WaitForSeconds(0.1f);

			m_isWaitingForLogout = false;
			if (OnUserLoggedOutEvent != null)
				OnUserLoggedOutEvent(!FB.IsLoggedIn);
		}

		protected void OnInitComplete()
		{
			Logger.LogInfo(LogLevel.INFO, "[FacebookManager] Facebook initialized AppId: {0}", FB.AppId);

			FB.ActivateApp();
			IsInitialized = true;
			m_isInitializing = false;

			if (OnInitializedEvent != null)
				OnInitializedEvent(true);
		}

		protected void OnHideUnity(bool isUnityVisible)
		{
			IsUnityWebVisible = isUnityVisible;
			if (OnHideUnityEvent != null)
				OnHideUnityEvent(isUnityVisible);
		}

		private LoginResult BuildErrorLoginResult(string error)
		{
			return new LoginResult(new ResultContainer(
					new Dictionary<string, object> {
            { "error", error }
          }));
		}

		private void OnFBLoginComplete(ILoginResult result)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] OnFBLoginComplete called: {0}", IsUserLogged);

			if (result == null || !String.IsNullOrEmpty(result.Error))
			{
				Logger.LogError("<color=red>[FacebookManager] OnFBLoginComplete</color>: login error: {0}", (result != null ? result.Error : "NULL IResult"));
			}

			if (OnUserLoggedInEvent != null)
				OnUserLoggedInEvent(result != null && String.IsNullOrEmpty(result.Error) && IsUserLogged);
		}

		#region Friends

		/// <summary>
		/// Event when the Facebook sdk retrieves the requested user avatar from the users ID and returns
		/// a FirendData object instance containing the user name, id and his texture avatar
		/// </summary>
		public event Action<FacebookAddonUserData> OnFriendAvatarReceivedEvent;

		/**
         *  <summary>
         *  Method:request the user friends list to facebook SDK
         *  and returns it in a list of FacebookFriendData objects
         *  if the list is empty it means the user doesn't have friends playing this game</summary>
         *  <param name="callback">System.Action which gives back two parameters, a bool explaining if
         *  the request was ok or not, and in case it was a list of FacebookFriendData objects.</param>
         *  <param name="limitCount">Count of friends we want to request.</param>
         *  <returns>bool True at the moment of queuing request, false if it's another pending user request</returns>
         *  </summary>
         */

		public bool RequestUserFriends(Action<bool, List<FacebookFriendData>> callback, int limitCount = 50)
		{
			if (m_isUserFriendsGetRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - RequestUserFriend: Request already queue, aborting...");
				return false;
			}
			m_isUserFriendsGetRequestPending = true;

			return RequestUserFriendsByUrl("/me/friends", limitCount, (ok, friendList) =>
			{
				m_isUserFriendsGetRequestPending = false;
				callback(ok, friendList);
			});
		}

		/// <summary>
		/// This will return the list of friends not playing the game
		/// with the user. It will also return data like the user`s friend photo
		/// allowing the user to design a cute present picture. :D
		/// </summary>
		public bool RequestUserInvitableFriends(Action<bool, List<FacebookFriendData>> callback, int limitCount = 50)
		{
			if (m_isUserInvitableFriendsGetRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - RequestUserInvitableFriends: Request already queue, aborting...");
				return false;
			}
			m_isUserInvitableFriendsGetRequestPending = true;

			return RequestUserFriendsByUrl("/me/invitable_friends", limitCount, (ok, friendList) =>
			{
				m_isUserInvitableFriendsGetRequestPending = false;
				callback(ok, friendList);
			});
		}

		/// <summary>
		/// With this method we can ask Facebook for any user avatar using
		/// directly the avatar url which comes inside the FriendData object
		/// on this way you can have a huge amount of avatars stacked in an
		/// internal structure and still have your game at a smooth framerate
		/// instead of becoming useless when asking for a massive amount
		/// of avatars to Facebook.
		/// </summary>
		public void GetFriendAvatarByUrl(string avatarUrl, Action<Texture2D> callback)
		{
			m_owner.StartCoroutine(GetFriendAvatarByUrlCoroutine(avatarUrl, callback));
		}

		private IEnumerator GetFriendAvatarByUrlCoroutine(string avatarUrl, Action<Texture2D> callback)
		{
			WWW req = new WWW(avatarUrl);
			yield return req;
			callback(req.texture);
		}

		/// <summary>
		/// Method: To request Facebook to give a friend avatar for a specific Facebook user ID.
		/// If you want to use a full collection of avatars, refer to method GetFriendsAvatars that
		/// will request a full friend list avatars for you.
		/// Notice this is also called by GetFriendsAvatarsCoroutine a Coroutine used to get a bunch of
		/// avatars after getting the friend list.
		/// Facebook Requirements for avatar size is 50x50 (small), 100x100 ('nornmal'), 200x200 (large).
		/// </summary>
		/// <param name="fbId">Facebook id from the friend you want to get the avatar.</param>
		/// <param name="width">Default:64 the desired width for the texture to be returned (max img available 200)</param>
		/// <param name="height">Default:64 the desired height for the texture to be returned (max img available 200)</param>
		public void GetFriendAvatar(string fbId, int width = 64, int height = 64, Action<bool, Texture2D> callback = null)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] GetFriendAvatar: requesting avatar from facebook Id: {0}", fbId);

			var queryParams = new Dictionary<string, string>()
			{
				{"height", height.ToString()},
				{"width", width.ToString()},
				{"access_token", AccessToken.CurrentAccessToken.TokenString},
			};

			APIcallback(string.Format("/{0}/picture", fbId), HttpMethod.GET, (response, error) =>
											{
												Texture2D receivedAvatar = null;
												bool isOk = String.IsNullOrEmpty(error);
												if (isOk)
												{
													receivedAvatar = response;
												}
												if (callback != null)
													callback(isOk, receivedAvatar);
											}, queryParams);
		}

		/// <summary>
		/// Method: Call Facebook to recover friends avatars from a bunch of users list
		/// already known. This method will also call GetFriendAvatar that will connect to Facebook
		/// for every user in the list.
		/// Notice this method initiates a coroutine that will make concurent requests to Facebook with
		/// a delay in between. The maximum concurent download is 3 for a reason :P
		/// </summary>
		/// <param name="usersList">The list of users to wish you want to download texture avatars</param>
		/// <param name="maxConcurentDownloads">maximum concurent downloads (in case you know your game or facebook servers are ok with this)</param>
		/// <param name="avatarWidth">The desired width for the texture to be returned</param>
		/// <param name="avatarHeight">The desired height for the texture to be returned</param>
		/// <param name="callback">Method to be called after seller successfully receive and parse response</param>
		public Coroutine GetFriendsAvatars(List<FacebookAddonUserData> usersList, int maxConcurentDownloads = 3, int avatarWidth = 64, int avatarHeight = 64, Action callback = null)
		{
			return m_owner.StartCoroutine(GetFriendsAvatarsCoroutine(usersList, maxConcurentDownloads, avatarWidth, avatarHeight, callback));
		}

		private bool RequestUserFriendsByUrl(string url, int limitCount, Action<bool, List<FacebookFriendData>> callback)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - RequestUserFriendsByUrl: called...");

			string reqstr = url;

			if (!url.Contains("limit"))
			{
				if (url.Contains("?"))
				{
					reqstr += string.Format("&limit={0}", limitCount); //API says limit max is 400
				}
				else
				{
					reqstr += string.Format("?limit={0}", limitCount); //API says limit max is 400
				}
			}

			APIcallback(reqstr, HttpMethod.GET, (responseDict, error) =>
			{
				List<FacebookFriendData> friendList = new List<FacebookFriendData>();

				if (String.IsNullOrEmpty(error))
				{
					if (responseDict != null)
					{
						bool isAppFriend = url.Equals("/me/friends");

						List<object> list = responseDict["data"] as List<object>;
						if (list.Count > 0)
						{
							foreach (Dictionary<string, object> dict in list)
							{
								string avatarUrl = string.Empty;

								if (dict.ContainsKey("picture"))
								{
									var picData = dict["picture"] as Dictionary<string, object>;
									var urlData = picData["data"] as Dictionary<string, object>;
									avatarUrl = urlData["url"] as string;
								}

								friendList.Add(new FacebookFriendData()
								{
									UserID = (dict["id"] as string),
									Name = (dict["name"] as string),
									AvatarURL = avatarUrl,
									IsAppFriend = isAppFriend,
								});

								if (friendList.Count >= limitCount)
									break;
							}
						}
						else
						{
							Logger.LogWarning("[FacebookManager] - RequestUserFriendsByUrl: no playing friends");
						}
					}
					if (callback != null)
						callback(true, friendList);
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - RequestUserFriendsByUrl</color>: error {0}", error);

					if (callback != null)
						callback(false, friendList);
				}
			});

			return true;
		}

		private IEnumerator GetFriendsAvatarsCoroutine(List<FacebookAddonUserData> usersList, int maxConcurentDownloads, int avatarWidth, int avatarHeight, Action callback)
		{
			int numDownloadsStarted = 0;
			WaitForSeconds downloadBatchWaitDelay = new WaitForSeconds(0.1f);

			//Split in batches to call facebook concurrently the maximum of friend avatar requests
			//Warning: the bigger the number is the batchs will be quickly returning objects,
			//but the avatar request might go down...
			for (int i = 0; i < usersList.Count; i += maxConcurentDownloads)
			{
				Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsCoroutine: starting downloads batch of maxConcurentDownloads = {0}", maxConcurentDownloads);

				for (int batchIdx = i; batchIdx < i + maxConcurentDownloads && batchIdx < usersList.Count; ++batchIdx)
				{
					numDownloadsStarted++;
					Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsCoroutine: Avatar concurent download idx: {0}", numDownloadsStarted);

					int userIdx = batchIdx;
					GetFriendAvatar(usersList[batchIdx].UserID, avatarWidth, avatarHeight, (isResponseOk, avatar) =>
					{
						FacebookAddonUserData user = usersList[userIdx];

						numDownloadsStarted--;

						if (isResponseOk)
						{
							user.SetAvatar(avatar);
							Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsCoroutine: downloaded avatar for user: {0}", user);

							if (OnFriendAvatarReceivedEvent != null)
								OnFriendAvatarReceivedEvent(user);
						}
						else
						{
							Logger.LogError("<color=red>[FacebookManager] - GetFriendsAvatarsCoroutine</color>: FAILED avatar download for user: {0}", user);
						}

						Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsCoroutine: remaining downloads from last started batch = {0}", numDownloadsStarted);

					});
					yield return null;
				}
				while (numDownloadsStarted > 0)
				{
					Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsCoroutine: Waiting for the last: {0} avatar downloads...", numDownloadsStarted);
					yield return downloadBatchWaitDelay;
				}
			}
			if (callback != null)
				callback();
		}

		/**
         * <summary>
         * Method: sends a invite notification request to Facebook about
         * a game session invite (no friend specific action should be sent).
         * </summary>
         * <param name="title>The title for the gift message</summary>
         * <param name="message>The message to be used by Facebook in the promotion pop up</summary>
         * <param name="friendsList>Facebook friend IDs to invite</summary>
         * <param name="callback">A no parameter/no return method that will be called once Facebook responds
         * the request</summary>
         * <returns>True if the facebook request is successfull queued</summary>
         */

		public bool SendGameInvite(string title, string message, List<FacebookFriendData> friendsList, Action callback = null)
		{
			var fbIDList = new List<string>();
			foreach (FacebookFriendData friendData in friendsList)
			{
				if (friendData.IsAppFriend)
					continue;

				fbIDList.Add(friendData.UserID);
			}

			if (fbIDList.Count == 0)
				return false;

			FB.AppRequest(
                message: message,
                to: fbIDList.ToArray(),
                data: string.Empty,
                title: title,
                callback: response =>
                {
                    if (response == null || response.Error != null)
                    {
                        Logger.LogError("<color=red>[FacebookManager] - SendGameInvite</color>: returned error: {0}", response.Error);
                    }
                    else
                    {
                        if (callback != null)
                            callback();
                    }
                });
			return true;
		}

		#endregion


		#region Leaderboard


		/// <summary>
		/// This method exports the actual leaderboard (current app users with their best scores)
		/// The way it works is reconstructing the ranking from https://developers.facebook.com/docs/graph-api/reference/user
		/// </summary>
		public bool GetScoreLeaderboard(long overrideUserScore = -1, Action<bool, List<FacebookAddonUserData>, int> callback = null)
		{
			if (m_isLeaderboardRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetScoreLeaderboard: Request already queue, aborting...");
				return false;
			}

			m_isLeaderboardRequestPending = true;

			var queryParams = new Dictionary<string, string>()
			{
				{"access_token", AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty},
			};

			APIcallback(String.Format("/{0}/scores", FB.AppId), HttpMethod.GET, (responseDict, error) =>
																{
																	bool isResponseOk = true;
																	int currentUserIdx = -1;

																	if (string.IsNullOrEmpty(error))
																	{
																		List<object> scoresList = responseDict["data"] as List<object>;
																		m_leaderboard = new List<FacebookAddonUserData>(scoresList.Count + 1);

																		for (int i = 0; i < scoresList.Count; i++)
																		{
																			Dictionary<string, object> scoreEntryDict = scoresList[i] as Dictionary<string, object>;
																			Dictionary<string, object> userDataDict = scoreEntryDict["user"] as Dictionary<string, object>;

																			FacebookAddonUserData user = new FacebookAddonUserData()
																			{
																				UserID = userDataDict["id"] as string,
																				Name = userDataDict["name"] as string,
																				Score = ((long)scoreEntryDict["score"])
																			};

																			if (user.UserID == UserId)
																			{
																				currentUserIdx = m_leaderboard.Count;
																			}

																			m_leaderboard.Add(user);
																		}


																		if (overrideUserScore >= 0)
																		{
																			currentUserIdx = SortListWithNewUserScore(m_leaderboard, UserId, overrideUserScore);
																		}
																	}
																	else
																	{
																		isResponseOk = false;
																		Logger.LogError("<color=red>[FacebookManager] GetScoreLeaderboard</color>: error msg from facebook: {0}", error);
																	}

																	m_isLeaderboardRequestPending = false;

																	if (callback != null)
																		callback(isResponseOk, m_leaderboard, currentUserIdx);

																}, queryParams);

			return true;
		}

		/// <summary>
		/// This is a convenient method that shows close friends by score, it will make a request
		/// for the friends around the current user, then request for theris avatars and only those
		/// that have score at leaderboard
		/// </summary>
		public void GetFriendsAvatarsByScore(int maxFriendsAroundUser = 30, long overrideUserScore = -1, int maxConcurentAvatarDownloads = 3, int avatarWidth = 64, int avatarHeight = 64, Action<List<FacebookAddonUserData>> callback = null)
		{
			if (m_isAvatarsByScoreRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetFriendsAvatarsByScore: Request already queue, aborting...");
				return;
			}

			m_isAvatarsByScoreRequestPending = true;
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsByScore: called...");

			if (!GetScoreLeaderboard(overrideUserScore, (isResponseOk, leaderboardList, currentUserIdx) =>
			{
				List<FacebookAddonUserData> filteredList = null;
				if (isResponseOk)
				{
					filteredList = FilterFriendsListByScore(leaderboardList, currentUserIdx, maxFriendsAroundUser);
					Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetFriendsAvatarsByScore: Starting concurent avatars downloading for {0} friends...", filteredList.Count);

					GetFriendsAvatars(filteredList, maxConcurentAvatarDownloads, avatarWidth, avatarHeight, () =>
					{
						m_isAvatarsByScoreRequestPending = false;
					});
				}
				else
				{
					m_isAvatarsByScoreRequestPending = false;
				}

				if (callback != null)
					callback(filteredList);
			}))
			{
				m_isAvatarsByScoreRequestPending = false;
			}
		}

		/// <summary>
		/// Filter the list of leaderboard received from Facebook, so that it returns only 
		/// return the complete array of players close to the current user with the highest scores
		/// that are not tied to user (do not repeat same score in the list returned)
		/// </summary>
		/// <returns>The filtered friends list</returns>
		public List<FacebookAddonUserData> FilterFriendsListByScore(List<FacebookAddonUserData> leaderboardList, int currentUserIdx, int maxFriendsAroundUser = 30)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - FilterFriendsListByScore: friends to filter: {0}, user idx in leaderboard list: {1}", leaderboardList.Count, currentUserIdx);

			List<FacebookAddonUserData> filteredResult = new List<FacebookAddonUserData>();

			List<FacebookAddonUserData> orderedUsersWithScore = new List<FacebookAddonUserData>(leaderboardList);

			FacebookAddonUserData userToAdd;
			int lastLowerScoreAdded = -1;
			int lastHigherScoreAdded = -1;
			int higherIdx = currentUserIdx + 1;
			int lowerIdx = currentUserIdx - 1;

			while (filteredResult.Count < maxFriendsAroundUser && (lowerIdx >= 0 || higherIdx < orderedUsersWithScore.Count))
			{
				while (lowerIdx >= 0)
				{
					userToAdd = orderedUsersWithScore[lowerIdx];
					lowerIdx--;
					Logger.LogInfo(LogLevel.VERBOSE, "LOWER:{0} = {1}", userToAdd.Name, userToAdd.Score);

					if (userToAdd.Score != lastLowerScoreAdded && userToAdd.Score >= 0)
					{
						filteredResult.Add(userToAdd);
						lastLowerScoreAdded = (int)userToAdd.Score;
						break;
					}
				}
				while (higherIdx < orderedUsersWithScore.Count)
				{
					userToAdd = orderedUsersWithScore[higherIdx];
					higherIdx++;
					Logger.LogInfo(LogLevel.VERBOSE, "HIGHER: {0} = {1}", userToAdd.Name, userToAdd.Score);

					if (userToAdd.Score != lastHigherScoreAdded && userToAdd.Score >= 0)
					{
						filteredResult.Add(userToAdd);
						lastHigherScoreAdded = (int)userToAdd.Score;
						break;
					}

				}
			}

			return filteredResult;
		}

		/// <summary>
		/// Inject entry with new score at the current list and then sort it by score (descending)
		/// </summary>
		/// <param name="userId">User to set with new score</param>
		/// <param name="newUserScore">The score for this user</param>
		/// <returns>The position that was set on the leaderboard</returns>
		private static int SortListWithNewUserScore(List<FacebookAddonUserData> usersList, string userId, long newUserScore)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - SortListWithNewUserScore: {0} => local score override: {1}", userId, newUserScore);

			int idxUserOnList = -1;

			//Get the user from existing in list to override the score value
			idxUserOnList = usersList.FindIndex(x => x.UserID == userId);
			if (idxUserOnList < 0)
				return idxUserOnList;

			usersList[idxUserOnList].Score = newUserScore;

			//Do a sort by score to locate user position on the local score table
			usersList.Sort(delegate (FacebookAddonUserData x, FacebookAddonUserData y)
			{
				if (x.Score < y.Score)
					return 1;
				if (x.Score > y.Score)
					return -1;
				return 0;
			});

			//actually get the user position in the table
			idxUserOnList = usersList.FindIndex(x => x.UserID == userId);

			return idxUserOnList;
		}

		#endregion

		#region Custom Actions

		///<summary>
		/// Method: Request Facebook to send your game a request for a predefined APP Request Custom Action 
		/// configured on Facebook's dashboard for that useful on asynchronous communications.
		/// Facebook official information on Custom Actions can be found at https://developers.facebook.com/docs/games/apprequests/custom-prompts
		/// You can choose to send for your friends the type: 1- askfor (ask friend for item), 2- send (send to friend item) or 3- turn (force user at Context Switch to friend)
		/// </summary>
		/// <param name="title>The title for the gift message</summary>
		/// <param name="message>The message to be used on the gift request</summary>
		/// <param name="op">FACEBOOK SDK enum: The type of request: USER_ASKS Gift; GIFT_SENDING Gift; FORCE_USER</summary>
		/// <param name="itemId>The item which you create this request with</summary>
		/// <param name="callback>Data to be passed together with the request pre-conditioned (no > 255 chars) called it back at response received</summary>
		/// <param name="data>a string which you can use</summary>
		/// <returns>Method returns true on success and false on error</summary>
		public bool SendObjectOP(string title, string message, OGActionType op, string itemId, FacebookFriendData[] friendsList,
								 Action<bool, string> callback = null, string data = "")
		{
			List<string> friendsIdsList = new List<string>();
			foreach (FacebookFriendData friend in friendsList)
			{
				if (!friend.IsAppFriend)
					continue;

				friendsIdsList.Add(friend.UserID);
			}

			if (friendsIdsList.Count == 0)
				return false;

			FB.AppRequest(
                message,
                op,
                itemId,
                friendsIdsList.ToArray(),
                null, null,
                data,
                title,
                response =>
                {
                    bool isError = response == null || !String.IsNullOrEmpty(response.Error);
                    if (isError)
                    {
                        Logger.LogError("<color=red>[FacebookManager] - SendObjectOP</color>: returns itemId: {0} with error: {1}", itemId, response.Error);
                    }

                    if (callback != null)
                        callback(!isError, response == null ? "Invalid Response" : response.Error);
                });
			return true;
		}

		public void GetRequests(FacebookSocialAddon social, Action<bool, FacebookMessageData[]> callback, int limit = int.MaxValue)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetRequests: called...");

			APIcallback(String.Format("/me/apprequests?fields={0}", requestFields), HttpMethod.GET, (responseDict, error) =>
			{
				List<FacebookMessageData> messages = new List<FacebookMessageData>();
				if (String.IsNullOrEmpty(error))
				{
					if (responseDict != null)
					{
						List<object> list = responseDict["data"] as List<object>;
						if (list.Count > 0)
						{
							foreach (Dictionary<string, object> dict in list)
							{
								messages.Add(ParseRequestData(social, dict));
							}
						}
						else
						{
							Logger.LogWarning("[FacebookManager] - GetRequests: no pending requests");
						}
					}
					if (callback != null)
						callback(true, messages.ToArray());
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - GetRequests</color>: error {0}", error);
					if (callback != null)
						callback(false, messages.ToArray());
				}
			});
		}

		/// <summary>
		/// Since Facebook settled dumped API ability to flush messages with a single request,
		/// we are doing a batch request to improve user experience
		/// </summary>
		/// <param name="requestsIds">An array of requests ids to be deleted</summary>
		/// <param name="callback">The method to call when seller completes/fails deleting them</summary>
		public void DeleteRequests(string[] requestsIds, Action<bool, string> callback)
		{

			List<Dictionary<string, string>> httpRequests = new List<Dictionary<string, string>>(requestsIds.Length);

			foreach (string reqId in requestsIds)
			{
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["relative_url"] = "/" + reqId;
				data["method"] = HttpMethod.DELETE.ToString();
				httpRequests.Add(data);
			}

			SendBatchRequest(httpRequests.ToArray(), (success, error) =>
			{
				callback(success, error);
			});
		}

		/// <summary>
		/// Method: Parses a message (request), and return it as a FacebookMessageData
		/// </summary>
		/// <param name="requestDict>The dictionary from json we want to convert to FacebookMessageData format</summary>
		/// <returns>A FacebookMessageData class containing all message data in a friendly format.</summary>
		private FacebookMessageData ParseRequestData(FacebookSocialAddon social, IDictionary<string, object> requestDict)
		{
			FacebookMessageData messageData = new FacebookMessageData();
			messageData.MessageID = requestDict["id"] as string;
			messageData.Body = requestDict["message"] as string;

			if (requestDict.ContainsKey("from"))
			{
				var userData = requestDict["from"] as IDictionary<string, object>;
				var userId = userData["id"] as string;

				ISocialFriend friend = social.FindFriendById(userId);

				//RARE CASE: user is requesting but is not in the list of friends
				if (friend == null)
				{
					Logger.LogWarning("<color=yellow>[FacebookManager] - ParseRequestData</color>: Creating a friend that it is not in the current friend list!");
					friend = new FacebookFriendData()
									{
										UserID = userId,
										Name = (userData["name"] as string),
										IsAppFriend = true
									};
				}
				messageData.Sender = friend;
			}

			if (requestDict.ContainsKey("object"))
			{
				var objData = requestDict["object"] as IDictionary<string, object>;
				messageData.ObjectId = objData["id"] as string;
				messageData.ObjectName = objData["title"] as string;
			}

			if (requestDict.ContainsKey("action_type"))
			{
				string actionRequestType = requestDict["action_type"] as string;
				switch (actionRequestType)
				{
					case "askfor":
						messageData.IsInMessage = true;
						messageData.ActionType = OGActionType.ASKFOR;
						break;
					case "send":
						messageData.IsInMessage = true;
						messageData.ActionType = OGActionType.SEND;
						break;
					case "turn":
						messageData.IsInMessage = true;
						messageData.ActionType = OGActionType.TURN;
						break;
					default:
						Logger.LogError("<color=red>[FacebookManager] - ParseRequestData</color>: Unknown actionType {0}", requestDict["action_type"] as string);
						break;
				}
			}

			return messageData;
		}
		#endregion

		#region Permissions

		/// <summary>
		/// Method: Asks Facebook to open the 'give write permission to the game popup'
		/// Normally this request will only open once. If you need to send an update to this permission
		/// you must send an email to Facebook team requesting an update otherwise your request will silently
		/// fail.
		/// </summary>
		/// <param name="appScope>String with the Facebook key that represents the permission you would like to update</summary>
		public bool RequestPermissions(string appScope, Action<bool> onRequestSentCallback)
		{
			if (!IsUserLogged)
			{
				Logger.LogError("<color=red>[FacebookManager] - RequestPermissions</color>: User it not login, can´t request permissions");
				if (onRequestSentCallback != null)
					onRequestSentCallback(false);
				return false;
			}

			try
			{
				FB.LogInWithReadPermissions(("public_profile,user_friends," + appScope).Split(','),
			   response =>
							{
								if (!String.IsNullOrEmpty(response.Error))
								{
									Logger.LogError("<color=red>[FacebookManager] - RequestPermissions</color>: Login error: {0}", response.Error);
								}
								else
								{
									Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - RequestPermissions: OnPermissionsRequestComplete: {0}", response.RawResult);
								}

								if (onRequestSentCallback != null)
									//sent requests sucessfully if login flag is on and did not return error
									onRequestSentCallback(String.IsNullOrEmpty(response.Error) && FB.IsLoggedIn);
							});

				return true;
			}
			catch (Exception ex)
			{
				Logger.LogError("<color=red>[FacebookManager] - RequestPermissions</color>: failed: {0}", ex.Message);
				if (onRequestSentCallback != null)
					onRequestSentCallback(false);
			}

			return false;
		}

		/// <summary>
		/// Requests the permissions currently granted to the game by the user
		/// </summary>
		/// <param name="permissionsCallback">Called with the request status and the permissions dictionary</param>
		/// <returns>True if the request was sent</returns>
		public bool GetPermissions(Action<bool, Dictionary<string, object>> permissionsCallback)
		{
			if (!IsUserLogged)
			{
				Logger.LogError("<color=red>[FacebookManager] - GetPermissions</color>: Facebook not initialized!");
				if (permissionsCallback != null)
					permissionsCallback(false, null);
				return false;
			}

			APIcallback("/me/permissions", HttpMethod.GET, (responseDict, error) =>
						{
							bool isOk = String.IsNullOrEmpty(error);
							Dictionary<string, object> permissions = null;

							if (isOk)
							{
								try
								{
									List<object> dataNode = responseDict["data"] as List<object>;
									permissions = dataNode[0] as Dictionary<string, object>;
								}
								catch (Exception ex)
								{
									Logger.LogError("<color=red>[FacebookManager] GetPermissions</color>: error [{0}]", ex.Message);
									isOk = false;
								}
							}
							else
							{
								Logger.LogError("<color=red>[FacebookManager] GetPermissions</color>: Facebook permissions request failed: {0}", error);
							}

							if (permissionsCallback != null)
								permissionsCallback(isOk, permissions);
						});
			return true;
		}
		#endregion
		#region PlayerInfo

		/// <summary>
		/// Sends an event when Facebook returns the Current user score request response
		/// osn Facebook SDK.
		/// bool=if parsed msg is OK (keyword success returned True)
		/// long= the actual score
		/// </summary>
		public event Action<bool, long> OnScoreReceivedEvent;

		/// <summary>
		/// Sends an event when Facebook Score request response was both: successfull response
		/// and sucessfully parsed message with node:success set true
		/// bool=if response is OK (keyword success returned True)
		/// long= the score sent to Facebook
		/// </summary>
		public event Action<bool, long> OnScoreSentEvent;

		public string UserId
		{
			get { return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : string.Empty; }
		}

		/// <summary>
		/// Method: Get the user avatar and send it to a returning callback method
		/// </summary>
		/// <param name="callback>The method to be called once the data is received. This method will
		/// have a boolean parameter 'success' true/false to indicate if request was successful and a string with any error when applicable.</param>
		/// <param name="height">user avatar height</param>
		/// <param name="width">user avatar width</param>
		/// <returns>true if request was sent, false if maximum number of pending requests pipelined reached</returns>
		public bool RequestUserAvatar(int height, int width, Action<Texture2D> callback)
		{
			if (callback == null)
			{
				Logger.LogError("<color=red>[FacebookManager] - GetUserAvatar</color>: The callback can not be null");
				return false;
			}

			if (m_isUserAvatarRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetUserAvatar: Request already queue, aborting...");
				return false;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetUserAvatar: Requesting current user avatar...");

			m_isUserAvatarRequestPending = true;

			var queryParams = new Dictionary<string, string>()
			{
				{"height", height.ToString()},
				{"width", width.ToString()},
				{"access_token", AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty}
			};

			APIcallback("/me/picture", HttpMethod.GET, (response, error) =>
											{
												Texture2D texture = null;
												if (string.IsNullOrEmpty(error))
												{
													texture = response;
												}
												else
												{
													Logger.LogError("<color=red>[FacebookManager] - GetUserAvatar</color>: Error; {0}", error);
												}
												m_isUserAvatarRequestPending = false;
												callback(texture);
											}, queryParams);

			return true;
		}

		/// <summary>
		/// Method: Through a callback get the user locale to whom the game connected to.
		/// The return will be the 3 first letters of the language original file where "en" means English, original US language;
		/// </summary>
		/// <param name="callback>Method called when Facebook responds the request with parameter country as string i.e "en"</param>
		/// <returns>True if pipelined, false if not</returns>
		public bool GetUserLocale(Action<string> callback = null)
		{
			if (m_isUserLocaleGetRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetUserLocale: Request already queue, aborting...");
				return false;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetUserLocale called...");

			m_isUserLocaleGetRequestPending = true;

			APIcallback("/me?fields=locale", HttpMethod.GET, (responseDict, error) =>
			{
				string locale = string.Empty;

				if (string.IsNullOrEmpty(error))
				{
					if (responseDict != null)
					{
						locale = responseDict["locale"] as string;
					}
					else
					{
						Logger.LogError("<color=red>[FacebookManager] - GetUserLocale</color>: No response data received?!?! responseDict = null");
					}
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - GetUserLocale</color>: error msg from facebook: {0}", error);
				}

				m_isUserLocaleGetRequestPending = false;

				if (callback != null)
					callback(locale);
			});

			return true;
		}

		/// <summary>
		/// Asks Facebook to return user full name
		/// </summary>
		/// <param name="callback>Result message</summary>
		public bool GetUserName(Action<string> callback = null)
		{
			if (m_isUserNameGetRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetUserName: Request already queue, aborting...");
				return false;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetUserName called...");

			m_isUserNameGetRequestPending = true;

			APIcallback("/me?fields=name", HttpMethod.GET, (responseDict, error) =>
					  {
						  string username = string.Empty;
						  if (string.IsNullOrEmpty(error))
						  {
							  if (responseDict != null)
							  {
								  username = responseDict["name"] as string;
							  }
							  else
							  {
								  Logger.LogError("<color=red>[FacebookManager] - GetUserName</color>: No response data received?!?! responseDict = null");
							  }
						  }
						  else
						  {
							  Logger.LogError("<color=red>[FacebookManager] - GetUserName</color>: error msg from facebook: {0}", error);
						  }

						  m_isUserNameGetRequestPending = false;

						  if (callback != null)
							  callback(username);
					  });

			return true;
		}

		/// <summary>
		/// Request method: Ask for current user score registered at Facebook.
		/// When responded an event is triggered by Facebook SDK through OnScoreReceivedEvent
		/// </summary>
		/// <returns>true if request is sucessfully queue, ie, user is logged on Facebook</returns>
		public bool GetUserScore()
		{
			if (m_isScoreGetRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - GetUserScore: Request already queue, aborting...");
				return false;
			}

			m_isScoreGetRequestPending = true;

			APIcallback("/me/scores", HttpMethod.GET, (responseDict, error) =>
			{
				//parse the answer
				bool isSuccess = false;
				long score = -1;

				if (string.IsNullOrEmpty(error))
				{
					var dataList = responseDict["data"] as List<object>;

					object dataValue;

					if (dataList != null && dataList.Count > 0)
					{
						responseDict = dataList[0] as Dictionary<string, object>;
						if (responseDict.TryGetValue("score", out dataValue))
						{
							if (long.TryParse(Convert.ToString(dataValue), out score))
							{
								isSuccess = true;
							}
							else
							{
								Logger.LogError("<color=red>[FacebookManager] - GetUserScore</color>: couldn't parse score received score from facebook");
							}
						}
					}
					else
					{
						Logger.LogError("<color=red>[FacebookManager] - GetUserScore</color>: response dataList is empty or it's null? {0}", dataList == null);
					}
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - GetUserScore</color>: error msg from facebook: {0}", error);
				}

				m_isScoreGetRequestPending = false;

				if (OnScoreReceivedEvent != null)
					OnScoreReceivedEvent(isSuccess, score);

			});

			return true;
		}

		/// <summary>
		/// Publishes new user score asuming that it that the app had permission
        /// and method will try and request permission if it doesn't
		/// When responded an event is triggered by Facebook SDK through OnScoreSentEvent
		/// </summary>
		public void SetUserScoreWithPermission(long newScore)
		{
			if (m_isScoreSendRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - SetUserScoreWithPermission: Request already queue, aborting...");
				return;
			}

			m_isScoreSendRequestPending = true;

			GetPermissions((isResponseOk, permissions) =>
			{

				if (isResponseOk)
				{
					//Parse the returned permission to verify if 'publish_actions' was sent
					if (permissions != null && permissions.ContainsKey("publish_actions") && (long)permissions["publish_actions"] > 0)
					{
						Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - SetUserScoreWithPermissions: publish_actions permission already granted...sending new score: {0}", newScore);
						SetUserScore(newScore);
					}
					else
					{
						Logger.LogInfo(LogLevel.DEBUG, "[FacebookManager] - SetUserScoreWithPermissions: publish_actions permission NOT granted! Asking for it now...");
						RequestPermissions("publish_actions", requestSentOk =>
						{
							if (requestSentOk)
								SetUserScore(newScore);
							else
							{
								m_isScoreSendRequestPending = false;
								Logger.LogError("<color=red>[FacebookManager] - SetUserScoreWithPermissions</color>: couldn't request permission...");
								if (OnScoreSentEvent != null)
									OnScoreSentEvent(false, newScore);
							}
						});
					}
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - SetUserScoreWithPermissions</color>: couldn't get current user permissions from facebook. Is user logged in? {0}", IsUserLogged);

					m_isScoreSendRequestPending = false;

					if (OnScoreSentEvent != null)
						OnScoreSentEvent(false, newScore);
				}
			});
		}

		/// <summary>
		/// Publishes new user score at Facebook.
		/// When responded an event is triggered by Facebook SDK through OnScoreSentEvent
		/// </summary>
		private void SetUserScore(long newScore)
		{
			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] SetUserScore: Sending new score: {0}", newScore);

			var queryParams = new Dictionary<string, string>()
			{
				{"score", newScore.ToString()},
				{"access_token", AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.TokenString : string.Empty}
			};

			APIcallback("/me/scores", HttpMethod.POST, (IDictionary<string, object> responseDict, string error) =>
			{
				bool isOk = string.IsNullOrEmpty(error);
				if (isOk)
				{
					Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - SetUserScore: response: {0}", responseDict);
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - SetUserScore</color>: error: {0}", error);
				}
				m_isScoreSendRequestPending = false;

				if (OnScoreSentEvent != null)
					OnScoreSentEvent(isOk, newScore);
			}, queryParams);
		}

		#endregion

		#region Common

		/// <summary>
		/// Calls back with a parsed high level response
		/// </summary>
		/// <param name="url">resource to be requested</param>
		/// <param name="op">HTTP method GET, POST or DELETE</param>
		/// <param name="callback">The action to be called after the response is parsed</param>
		/// <param name="formData">Form data to include with request, null if nothing to send</param>
		/// <returns>true if request was sent properly, otherwise typed error</returns>
		protected bool APIcallback(string url, HttpMethod op, Action<IDictionary<string, object>, string> callback, IDictionary<string, string> formData = null)
		{
			if (!IsUserLogged)
			{
				callback(null, "User is not Logged in");
				return false;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetGenericAPIcall: called...");

			try
			{
				FB.API(url, op,
			   response =>
			   {
				   IDictionary<string, object> responseDict = null;
				   string errorMsg = string.Empty;

				   if (response != null && string.IsNullOrEmpty(response.Error))
				   {
					   responseDict = response.ResultDictionary;
					   if (responseDict == null)
					   {
						   errorMsg = string.Format("No reponse received?!?! for url: {0} - {1}", url, response.RawResult);
						   Logger.LogError("<color=red>[FacebookManager] - APIcallback</color>: {0}", errorMsg);
					   }
				   }
				   else
				   {
					   errorMsg = string.Format("returns url: {0} with error: {1}", url, response.Error);
					   Logger.LogError("<color=red>[FacebookManager] - APIcallback</color>: {0}", errorMsg);
				   }
				   callback(responseDict, errorMsg);
			   }, formData);
				return true;
			}
			catch (Exception e)
			{
				string errMsg = string.Format("exception caught: {0}", e.Message);
				Logger.LogError("<color=red>[FacebookManager] - APIcallback</color>: {0}", errMsg);
				if (callback != null)
					callback(null, errMsg);
				return false;
			}

		}

		protected bool APIcallback(string url, HttpMethod method, Action<Texture2D, string> callback, IDictionary<string, string> formData = null)
		{
			if (!IsUserLogged)
			{
				callback(null, "User is not Logged in");
				return false;
			}

			Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - GetGenericAPIcall: called...");

			try
			{
				FB.API(url, method,
			   response =>
			   {
				   Texture2D texture2D = null;
				   string errorMsg = string.Empty;

				   if (response != null && string.IsNullOrEmpty(response.Error))
				   {
					   texture2D = response.Texture;
				   }
				   else
				   {
					   errorMsg = string.Format("returns url: {0} with error: {1} and details {2}", url, response.Error, response.RawResult);
					   Logger.LogWarning("<color=red>[FacebookManager] - APIcallback (Image)</color>: {0}", errorMsg);
				   }
				   callback(texture2D, errorMsg);
			   }, formData);

				return true;
			}
			catch (Exception e)
			{
				string errMsg = string.Format("exception caught: {0}", e.Message);
				Logger.LogError("<color=red>[FacebookManager] - APIcallback (Image)</color>: {0}", errMsg);
				if (callback != null)
					callback(null, errMsg);
				return false;
			}
		}

		/// <summary>
		/// Used to send multiple request messages to Facebook server
		/// ie. batchize multiple Facebook API calls in one request
		/// </summary>
		/// <param name="httpRequests">Collection of requests to be sent to Facebook</param>
		/// <returns>The action to be called after the response is parsed</returns>
		protected bool SendBatchRequest(Dictionary<string, string>[] httpRequests, Action<bool, string> callback)
		{
			Dictionary<string, string> queryParams = new Dictionary<string, string>();

			if (httpRequests.Length > batchRequestLimit)
				Array.Resize(ref httpRequests, batchRequestLimit);

			queryParams["batch"] = JsonWriter.Serialize(httpRequests);
			queryParams["include_headers"] = "false"; //php string required

			return APIcallback("/", HttpMethod.POST, (IDictionary<string, object> responseDict, string error) =>
														{
															bool status = string.IsNullOrEmpty(error);

															callback(status, error);
														}, queryParams);
		}

		#endregion Common

		#region Wall Post

		/// <summary>
		/// Requests the Facebook permission if not allowed and posts to the wall
		/// </summary>
		public bool PostToWallWithPermissions(string link = "", string linkName = "", string linkDescription = "", string picture = "", Action<bool> callback = null)
		{
			if (m_isWallPostRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - PostToWallWithPermissions: Request already queue, aborting...");
				return false;
			}

			m_isWallPostRequestPending = true;

			GetPermissions((isResponseOk, permissions) =>
			{
				if (isResponseOk)
				{
					//Parse the returned permission to verify if 'publish_actions' was sent
					if (permissions != null && permissions.ContainsKey("publish_actions") && (long)permissions["publish_actions"] > 0)
					{
						Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - PostToWallWithPermissions: publish_actions permission already granted. Posting to wall...");

						PostToWall(link, linkName, linkDescription, picture, success =>
						{
							if (callback != null)
								callback(success);
							m_isWallPostRequestPending = false;
						});
					}
					else
					{
						Logger.LogInfo(LogLevel.DEBUG, "[FacebookManager] - PostToWallWithPermissions: publish_actions permission NOT granted! Asking for it now...");
						RequestPermissions("publish_actions", requestSentOk =>
						{
							//request sents sucessfully if login flag is on and did not return error
							if (requestSentOk)
							{
								PostToWall(link, linkName, linkDescription, picture, success =>
								{
									if (callback != null)
										callback(success);
									m_isWallPostRequestPending = false;
								});
							}
							else
							{
								m_isWallPostRequestPending = false;
								Logger.LogError("<color=red>[FacebookManager] - PostToWallWithPermissions</color>: unable to send the request for permission...");
								if (callback != null)
									callback(false);
							}
						});
					}
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - PostToWallWithPermissions</color>: couldn't get current user permissions from facebook. Is user logged in? {0}", IsUserLogged);

					m_isWallPostRequestPending = false;

					if (callback != null)
						callback(false);
				}
			});

			return true;
		}

		/// <summary>
		/// Requests the Facebook permission if not allowed and posts story to the wall
		/// </summary>
		public bool PostStoryWithPermissions(string storyId, bool explicitlyShared = false, Dictionary<string, string> publishData = null, Action<bool> callback = null)
		{
			if (m_isWallPostRequestPending)
			{
				Logger.LogWarning("[FacebookManager] - PostToWallWithPermissions: Request already queue, aborting...");
				return false;
			}

			m_isWallPostRequestPending = true;

			GetPermissions((isResponseOk, permissions) =>
			{
				if (isResponseOk)
				{
					//Parse the returned permission to verify if 'publish_actions' was sent
					if (permissions != null && permissions.ContainsKey("publish_actions") && (long)permissions["publish_actions"] > 0)
					{
						Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - PostToWallWithPermissions: publish_actions permission already granted. Posting to wall...");

						PostStory(storyId, explicitlyShared, publishData, success =>
						{
							if (callback != null)
								callback(success);
							m_isWallPostRequestPending = false;
						});
					}
					else
					{
						Logger.LogInfo(LogLevel.DEBUG, "[FacebookManager] - PostToWallWithPermissions: publish_actions permission NOT granted! Asking for it now...");
						RequestPermissions("publish_actions", requestSentOk =>
						{
							//request sents sucessfully if login flag is on and did not return error
							if (requestSentOk)
							{
								PostStory(storyId, explicitlyShared, publishData, success =>
								{
									if (callback != null)
										callback(success);
									m_isWallPostRequestPending = false;
								});
							}
							else
							{
								m_isWallPostRequestPending = false;
								Logger.LogError("<color=red>[FacebookManager] - PostToWallWithPermissions</color>: unable to send the request for permission...");
								if (callback != null)
									callback(false);
							}
						});
					}
				}
				else
				{
					Logger.LogError("<color=red>[FacebookManager] - PostToWallWithPermissions</color>: couldn't get current user permissions from facebook. Is user logged in? {0}", IsUserLogged);

					m_isWallPostRequestPending = false;

					if (callback != null)
						callback(false);
				}
			});

			return true;
		}

		/// <summary>
		/// Posts the wall to facebook.
		/// </summary>
		/// <param name="contentURL">Content URL (must be a valid URL)</param>
		/// <param name="contentTitle">Content title</param>
		/// <param name="contentDescription">Content description.</param>
		/// <param name="photoURL">Photo URL.</param>
		/// <param name="callback">The callback action.</param>
		private void PostToWall(string contentURL, string contentTitle, string contentDescription, string photoURL, Action<bool> callback)
		{
			FB.ShareLink(uri: string.IsNullOrEmpty(contentURL) ? null : new Uri(contentURL),
			   contentTitle: contentTitle,
			   contentDescription: contentDescription,
			   photoURL: string.IsNullOrEmpty(photoURL) ? null : new Uri(photoURL),
			   callback: fbResult =>
						{
							Logger.LogInfo(LogLevel.VERBOSE, "[FacebookManager] - PostToWall: Error [{0}]\n Text [{1}]", fbResult.Error, fbResult.RawResult);

							if (!string.IsNullOrEmpty(fbResult.Error) || (!string.IsNullOrEmpty(fbResult.RawResult) && fbResult.RawResult.Contains("error")))
							{
								Logger.LogError("[FacebookManager] FB.Feed Failed: {0}", fbResult.RawResult);
								if (callback != null)
									callback(false);
							}
							else
							{
								Logger.LogInfo(LogLevel.DEBUG, "[FBFeedCallback] FB.Feed Succeded");

								if (callback != null)
									callback(true);
							}
						});
		}

		private void PostStory(string storyId, bool explicitlyShared, Dictionary<string, string> publishData, Action<bool> callback)
		{
			if (publishData == null)
				publishData = new Dictionary<string, string>();

			publishData["access_token"] = AccessToken.CurrentAccessToken.TokenString;
			publishData["fb:explicitly_shared"] = explicitlyShared.ToString();

			FB.API(storyId, HttpMethod.POST, fbResult =>
			{
				if (callback != null)
					callback(string.IsNullOrEmpty(fbResult.Error) && (string.IsNullOrEmpty(fbResult.RawResult) || !fbResult.RawResult.Contains("error")));
			}, publishData);
		}

		#endregion
	}
}
