/*
 * Drives social sign-in and sign-out for the game and copies the player's profile into the saved
 * user data. Initialization hooks the app-ready, new-game and game-loaded events and subscribes to
 * the manager's login and logout events; deinitialization removes them. A login request, or
 * auto-login once the app is ready, waits for the canvas. It then calls the manager, or goes
 * straight to the success path if the player is already signed in. That path raises OnLoginEvent,
 * writes the user id into save data, and fetches name, avatar and locale. Each fetch handler
 * raises OnUpdatedUserDataEvent naming the changed property.
 */
using System.Collections;

using UnityEngine;

using ElmeNex.Core.Addons;
using ElmeNex.Core.App;
using ElmeNex.Core.Debug;

using Facebook.Unity;

using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Social.Facebook.Integration;
using System;

using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Social.Facebook.Addons
{
	/// <summary>
	/// Required because InitializeImpl casts m_backend to this backend addon to reach the manager.
	/// </summary>
	[RequireComponent(typeof(FacebookBackendAddon))]
	[DisallowMultipleComponent]
	public sealed class FacebookLoginAddon : LoginAddon
	{
		/// <summary>
		/// Read at the end of the login success path to choose which profile fields to fetch.
		/// </summary>
		public bool DownloadUserName;
		public bool DownloadUserAvatar;
		public bool DownloadUserLocale;
		private FacebookManager m_facebookManager;
		/// <summary>
		/// Captured when a login result arrives and reported again on logout; empty after a failed
		/// login.
		/// </summary>
		private string m_currentUserId;

		#region Override LoginAddon Behaviour
		public override bool IsLogged => FB.IsLoggedIn;

		/// <summary>
		/// The profile record stored under the backend token in the current user's save data. It is
		/// null when there is no current user or when the record is not this type.
		/// </summary>
		private SaveGame.Data.FacebookAddonUserData GetUserData
		{
			get
			{
				Core.SaveGame.Data.UserData userData = GameApp.Instance.UserMgr.GetCurrentUser;
				if (userData != null)
				{
					return userData.GetAddonData(FacebookBackendAddon.FACEBOOK_TOKEN) as SaveGame.Data.FacebookAddonUserData;
				}

				return null;
			}
		}

		protected override void AwakeImpl()
		{
		}

		protected override System.Collections.IEnumerator InitializeImpl()
		{
			// Base initialization runs to completion before any subscription is made.
			yield return StartCoroutine(base.InitializeImpl());

			if (GameApp.IsInstanceValid)
			{
				GameApp game = GameApp.Instance;
				if (game != null)
				{
					game.OnAppReadyEvent.AddListener(OnAppReadyEventHandler);
					game.OnGameNewEvent.AddListener(OnGameNewEventHandler);
					game.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);
				}
			}
			else
			{
				Logger.LogError("<color=red>[FacebookLoginAddon] - InitializeImpl</color>: GameApp is invalid!");
			}

			m_facebookManager = (this.m_backend as FacebookBackendAddon).FacebookManager;
			// Without a manager, no login or logout events arrive, and avatar and locale requests
			// are skipped.
			if (m_facebookManager != null)
			{
				m_facebookManager.OnUserLoggedInEvent += OnFacebookLoginHandler;
				m_facebookManager.OnUserLoggedOutEvent += OnFacebookLogoutHandler;
			}
		}

		protected override void DeinitializedImpl()
		{
			// Unsubscribes what InitializeImpl added and drops the manager, so later avatar or
			// locale requests do nothing.
			if (m_facebookManager != null)
			{
				m_facebookManager.OnUserLoggedInEvent -= OnFacebookLoginHandler;
				m_facebookManager.OnUserLoggedOutEvent -= OnFacebookLogoutHandler;
				m_facebookManager = null;
			}

			if (GameApp.IsInstanceValid)
			{
				GameApp game = GameApp.Instance;
				if (game != null)
				{
					game.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
					game.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);
					game.OnAppReadyEvent.RemoveListener(OnAppReadyEventHandler);
				}
			}
		}

		public override Core.Addons.Interfaces.Login.ICreateUserData BuildCreateUserData()
		{
			return new Data.FacebookCreateUserData();
		}

		public override Core.Addons.Interfaces.Login.ILoginData BuildLoginData()
		{
			return new Data.FacebookLoginData();
		}

		public override Core.Addons.Interfaces.Login.ILogoutData BuildLogoutData()
		{
			return new Data.FacebookLogoutData();
		}

		public void RequestUserAvatar(int height, int width, Action<Texture2D> callback)
		{
			if (m_facebookManager != null)
			{
				m_facebookManager.RequestUserAvatar(height, width, (avatar) =>
				{
					this.OnUserAvatarReceivedHandler(avatar);
					callback?.Invoke(avatar);
				});
			}
		}

		public void RequestUserLocale()
		{
			if (m_facebookManager != null)
			{
				m_facebookManager.GetUserLocale(OnUserLocaleReceivedHandler);
			}
		}

		protected override bool RequestCreateUserAndLoginImpl(Core.Addons.Interfaces.Login.ICreateUserData data)
		{
			// Creating a user is just a login with fresh default login data; the passed data is
			// not used.
			RequestLogin(BuildLoginData());
			return true;
		}

		protected override bool RequestLoginImpl(Core.Addons.Interfaces.Login.ILoginData data)
		{
			// Returns true immediately; the outcome arrives later through OnLoginEvent, raised by
			// the coroutine chain.
			StartCoroutine(DoFacebookLogin((data as Data.FacebookLoginData).RequestPublishPermissions));
			return true;
		}

		protected override bool RequestLogoutImpl(Core.Addons.Interfaces.Login.ILogoutData data)
		{
			StartCoroutine(DoFacebookLogout());
			return true;
		}

		#endregion

		#region Private Methods

		private IEnumerator DoFacebookLogin(bool requestPublishPermissions)
		{
			// Waits for the canvas before reading the SDK login state.
			yield return (GetBackEndAddon() as FacebookBackendAddon).WaitForUnityCanvas();

			if (!m_facebookManager.IsUserLogged)
			{
				Logger.LogInfo(LogLevel.INFO, "[FacebookLoginAddon] - DoFacebookLogin: Login FB User");

				// The result comes back through the manager's login event to
				// OnFacebookLoginHandler.
				m_facebookManager.Login(requestPublishPermissions);
			}
			else
			{
				Logger.LogInfo(LogLevel.INFO, "[FacebookLoginAddon] - DoFacebookLogin: User is already Login");

				// Already signed in: skips the SDK call and runs the success path directly.
				StartCoroutine(OnFBLoginSuccessCoroutine(true));
			}
		}

		private IEnumerator DoFacebookLogout()
		{
			yield return (GetBackEndAddon() as FacebookBackendAddon).WaitForUnityCanvas();

			if (m_facebookManager.IsUserLogged)
			{
				Logger.LogInfo(LogLevel.INFO, "[FacebookLoginAddon] - DoFacebookLogin: Logout FB User");
				// WaitForLogout starts only when Logout returns true; otherwise nothing more
				// happens here.
				if (m_facebookManager.Logout())
				{
					StartCoroutine(m_facebookManager.WaitForLogout());
				}
			}
			else
			{
				Logger.LogInfo(LogLevel.INFO, "[FacebookLoginAddon] - DoFacebookLogin: User is already Login");

				// Not signed in: reports a logout at once as successful.
				StartCoroutine(OnFBLogoutSuccessCoroutine(true));
			}
		}

		private void OnFacebookLoginHandler(bool success)
		{
			if (success)
			{
				Logger.LogInfo(LogLevel.DEBUG, "[FacebookLoginAddon] - OnFacebookLogin: Facebook login successful");

				// Both branches run the same coroutine; the flag alone decides whether a user id
				// and token are reported.
				StartCoroutine(OnFBLoginSuccessCoroutine(success));
			}
			else
			{
				Logger.LogInfo(LogLevel.INFO, "[FacebookLoginAddon] - OnFacebookLogin: Facebook login failed.");

				StartCoroutine(OnFBLoginSuccessCoroutine(success));
			}
		}

		private void OnFacebookLogoutHandler(bool success)
		{
			Logger.LogInfo(LogLevel.DEBUG, "[FacebookLoginAddon] - OnFacebookLogout: {0}", success);

			StartCoroutine(OnFBLogoutSuccessCoroutine(success));
		}

		private IEnumerator OnFBLoginSuccessCoroutine(bool success)
		{
			yield return (GetBackEndAddon() as FacebookBackendAddon).WaitForUnityCanvas();

			// On failure the UserId is empty and no token parameters are added, so listeners still
			// get a login event, just a blank one.
			m_currentUserId = success ? AccessToken.CurrentAccessToken.UserId : string.Empty;
			OnLoginData _data = new OnLoginData(this)
			{
				UserId = m_currentUserId
			};

			if (success)
			{
				_data.Params.Add("TokenString", AccessToken.CurrentAccessToken.TokenString);
				_data.Params.Add("ExpirationTime", AccessToken.CurrentAccessToken.ExpirationTime);
			}

			OnLoginEvent.Invoke(_data);
			// Reuses the game-loaded handler to copy the SDK user id into save data and raise an
			// update for UserID.
			OnGameLoadedEventHandler(success);

			yield return (GetBackEndAddon() as FacebookBackendAddon).WaitForUnityCanvas();

			// These fetches run even when success is false.
			if (DownloadUserName)
			{
				m_facebookManager.GetUserName(GetUserNameHandler);
			}
			else
			{
				// With name download off, the stored name is overwritten with empty rather than
				// kept.
				GetUserNameHandler(string.Empty);
			}

			if (DownloadUserAvatar)
			{
				// One-second pauses spread the requests; with both enabled, the locale request
				// starts about two seconds after the name.
				yield return new WaitForSeconds(1.0f);

				// Requests a 64×64 avatar. The callback is null because
				// OnUserAvatarReceivedHandler already stores the texture.
				RequestUserAvatar(64, 64, null);
			}

			if (DownloadUserLocale)
			{
				yield return new WaitForSeconds(1.0f);

				RequestUserLocale();
			}
		}

		private IEnumerator OnFBLogoutSuccessCoroutine(bool success)
		{
			yield return (GetBackEndAddon() as FacebookBackendAddon).WaitForUnityCanvas();

			OnLogoutEvent.Invoke(new OnLogoutData(this)
			{
				UserId = success ? this.m_currentUserId : string.Empty
			});
		}

		#endregion

		#region Event Handlers
		void OnAppReadyEventHandler()
		{
			// Signs in, without publish permissions, when auto-login is on or the manager already
			// has a session.
			if (AutoLogin || m_facebookManager.IsUserLogged)
			{
				Logger.LogInfo(LogLevel.DEBUG, "[FacebookLoginAddon] - OnAppReadyEvent: Autologin started...");

				StartCoroutine(DoFacebookLogin(false));
			}
		}

		void OnGameNewEventHandler()
		{
			// A new game counts as a successful load, so the signed-in id is written into the
			// fresh save data.
			OnGameLoadedEventHandler(true);
		}

		void OnGameLoadedEventHandler(bool success)
		{
			if (success)
			{
				if (m_facebookManager.IsUserLogged)
				{
					SaveGame.Data.FacebookAddonUserData _data = this.GetUserData;
					if (_data != null)
					{
						// Only UserID is written; listeners learn this through ChangedProperties.
						_data.UserID = AccessToken.CurrentAccessToken.UserId;
						OnUpdatedUserData _uData = new OnUpdatedUserData(this)
						{
							UserData = _data
						};
						_uData.ChangedProperties.Add("UserID");
						OnUpdatedUserDataEvent.Invoke(_uData);
					}
					else
					{
						Logger.LogWarning("<color=yellow>[FacebookLoginAddon] OnGameLoadedEventHandler</color>: No User data on callback");
					}
				}
				else
				{
					Logger.LogWarning("<color=yellow>[FacebookLoginAddon] - OnGameLoadedEventHandler</color> No FB login done yet!");
				}
			}
			else
			{
				Logger.LogError("[FacebookLoginAddon] - OnGameLoadedEventHandler: failed FB request!");
			}
		}

		void GetUserNameHandler(string userName)
		{
			SaveGame.Data.FacebookAddonUserData _data = this.GetUserData;
			if (_data != null)
			{
				_data.Name = userName;
				OnUpdatedUserData _uData = new OnUpdatedUserData(this)
				{
					UserData = _data
				};
				_uData.ChangedProperties.Add("Name");
				OnUpdatedUserDataEvent.Invoke(_uData);
			}
			else
			{
				Logger.LogWarning("<color=yellow>[FacebookLoginAddon] GetUserNameHandler</color>: No User data on callback");
			}
		}

		private void OnUserAvatarReceivedHandler(Texture2D avatar)
		{
			SaveGame.Data.FacebookAddonUserData _data = this.GetUserData;
			if (_data != null)
			{
				// A null avatar destroys the stored texture, but the update is still raised so
				// listeners see the change.
				if (avatar != null)
				{
					_data.SetAvatar(avatar);
				}
				else
				{
					_data.DestroyAvatar();
				}
				OnUpdatedUserData _uData = new OnUpdatedUserData(this)
				{
					UserData = _data
				};
				_uData.ChangedProperties.Add("Avatar");
				OnUpdatedUserDataEvent.Invoke(_uData);
			}
			else
			{
				Logger.LogWarning("<color=yellow>[FacebookLoginAddon] OnUserAvatarReceivedHandler</color>: No User data on callback");
			}
		}

		private void OnUserLocaleReceivedHandler(string userLocale)
		{
			// A null or empty locale leaves the saved value as it is and raises no update.
			if (string.IsNullOrEmpty(userLocale))
			{
				return;
			}

			SaveGame.Data.FacebookAddonUserData _data = this.GetUserData;
			if (_data != null)
			{
				_data.Locale = userLocale;
				OnUpdatedUserData _uData = new OnUpdatedUserData(this)
				{
					UserData = _data
				};
				_uData.ChangedProperties.Add("UserLocale");
				OnUpdatedUserDataEvent.Invoke(_uData);
			}
			else
			{
				Logger.LogWarning("<color=yellow>[FacebookLoginAddon] OnUserLocaleReceivedHandler</color>: No User data on callback");
			}
		}

		#endregion
	}
}
