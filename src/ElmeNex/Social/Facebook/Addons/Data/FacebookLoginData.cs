/*
 * Login input for the Facebook addon with a single publish-permissions flag; IsValid always
 * returns true.
 */
#region NameSpaces
using ElmeNex.Core.Addons.Interfaces.Login;
#endregion

namespace ElmeNex.Social.Facebook.Addons.Data
{
    public class FacebookLoginData : ILoginData
    {
        #region Fields
         public bool RequestPublishPermissions;
        #endregion
        #region ILoginData Members
        public bool IsValid()
        {
            return true;
        }

        #endregion
    }
}
