/*
 * Logout input with no fields; IsValid always returns true.
 */
using ElmeNex.Core.Addons.Interfaces.Login;

namespace ElmeNex.Social.Facebook.Addons.Data
{
    public class FacebookLogoutData : ILogoutData
    {
        #region ILogoutData Members

        public bool IsValid()
        {
            return true;
        }

        #endregion
    }
}
