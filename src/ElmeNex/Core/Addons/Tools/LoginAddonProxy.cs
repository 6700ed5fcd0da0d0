/*
 * Component that relays login, user-data and logout events from the app's login addons through its
 * own events, so listeners attach here instead of to each addon. Awake subscribes to every
 * LoginAddon that GameApp returns and OnDestroy detaches the same handlers. Nothing is relayed if
 * the GameApp is not valid during Awake.
 */
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.Events;

namespace ElmeNex.Core.Addons.Tools
{
	public sealed class LoginAddonProxy : MonoBehaviour
	{
		/// <summary>
		/// Event triggered when user logins.
		/// </summary>
		public LoginAddon.LoginEvent OnLoginEvent;

		/// <summary>
		/// Event triggered when user data is updated.
		/// </summary>
		public LoginAddon.UpdatedUserDataEvent OnUpdatedUserDataEvent;

		/// <summary>
		/// Event triggered when user logouts.
		/// </summary>
		public LoginAddon.LogoutEvent OnLogoutEvent;

		void Awake()
		{
			if (GameApp.IsInstanceValid)
			{
				GameApp gameApp = GameApp.Instance;
				foreach (ILoginAddon logInAddon in gameApp.GetAddons<ILoginAddon>())
				{
					// Addons that implement ILoginAddon but are not LoginAddon are skipped, since
					// the events are read from the concrete class.
					LoginAddon loginAddon = logInAddon as LoginAddon;

					if (loginAddon != null)
					{
						loginAddon.OnLoginEvent.AddListener(OnLoginEventHandler);
						loginAddon.OnUpdatedUserDataEvent.AddListener(OnUpdateUserDataEventHandler);
						loginAddon.OnLogoutEvent.AddListener(OnLogoutEventHandler);
					}
				}
			}
		}

		void OnDestroy()
		{
			if (GameApp.IsInstanceValid)
			{
				GameApp gameApp = GameApp.Instance;
				// The addon list is queried again, so listeners are removed from the addons
				// present at destruction time.
				foreach (ILoginAddon logInAddon in gameApp.GetAddons<ILoginAddon>())
				{
					LoginAddon loginAddon = logInAddon as LoginAddon;

					if (loginAddon != null)
					{
						loginAddon.OnLogoutEvent.RemoveListener(OnLogoutEventHandler);
						loginAddon.OnUpdatedUserDataEvent.RemoveListener(OnUpdateUserDataEventHandler);
						loginAddon.OnLoginEvent.RemoveListener(OnLoginEventHandler);
					}
				}
			}
		}

		void OnLoginEventHandler(LoginAddon.OnLoginData data)
		{
			OnLoginEvent.Invoke(data);
		}

		void OnUpdateUserDataEventHandler(LoginAddon.OnUpdatedUserData data)
		{
			OnUpdatedUserDataEvent.Invoke(data);
		}
		
		void OnLogoutEventHandler(LoginAddon.OnLogoutData data)
		{
			OnLogoutEvent.Invoke(data);
		}
	}
}
