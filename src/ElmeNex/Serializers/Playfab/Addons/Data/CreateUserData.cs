/*
 * Request payloads for creating a user, logging in and logging out. Create and login count as
 * valid only with a non-empty PlayerID, while logout always counts as valid because it carries no
 * data.
 */
using ElmeNex.Core.Addons.Interfaces.Login;

namespace ElmeNex.Serializers.Playfab.Addons.Data
{
    public class CreateUserData : ICreateUserData
    {
        public string PlayerID;

        public CreateUserData()
        {

        }
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(PlayerID);
        }
    }

    public class LoginData : ILoginData
    {
        public string PlayerID;

        public LoginData()
        {

        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(PlayerID);
        }
    }

    public class LogoutData : ILogoutData
    {
        public LogoutData()
        {
        }

        public bool IsValid()
        {
            return true;
        }
    }
}
