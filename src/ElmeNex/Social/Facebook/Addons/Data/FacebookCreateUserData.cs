/*
 * Account-creation input for the Facebook addon; it counts as valid only when name, password and
 * email are all non-empty.
 */
#region NameSpaces

using ElmeNex.Core.Addons.Interfaces.Login;

#endregion

namespace ElmeNex.Social.Facebook.Addons.Data
{
    public class FacebookCreateUserData : ICreateUserData
    {
        #region Fields
        public string Name;
        public string Password;
        public string Email;
        #endregion
        #region ICreateUserData Members

        public bool IsValid()
        {
            return !(string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Password) || string.IsNullOrEmpty(Email));
        }

        #endregion
    }
}
