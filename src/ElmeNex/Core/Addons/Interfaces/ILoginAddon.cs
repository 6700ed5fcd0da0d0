/*
 * Login addon built on a build-then-request pattern: each Build method returns a data object, the
 * matching Request method takes that object and returns a bool, and IsLogged reports the login
 * state.
 */
using ElmeNex.Core.Addons.Interfaces.Login;

namespace ElmeNex.Core.Addons.Interfaces
{
	public interface ILoginAddon : IAddon
	{
		bool IsLogged { get; }

		ICreateUserData BuildCreateUserData();

		bool RequestCreateUserAndLogin(ICreateUserData data);

		ILoginData BuildLoginData();

		bool RequestLogin(ILoginData data);

		ILogoutData BuildLogoutData();

		bool RequestLogout(ILogoutData data);
	}
}
