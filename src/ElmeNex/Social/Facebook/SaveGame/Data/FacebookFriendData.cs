/*
 * A Facebook user record with one saved IsAppFriend flag added, stored under the FBUserIsAppFriend
 * key with a default of false.
 */
#region NameSpaces

using ElmeNex.Core.Data.Attributes;
using ElmeNex.Social.Addons.Interfaces.Friend;

#endregion

namespace ElmeNex.Social.Facebook.SaveGame.Data
{
    [DataClass("FBUF", 0u, 0u)]
    public sealed class FacebookFriendData : FacebookAddonUserData, ISocialFriend
    {
        #region Constructors

        public FacebookFriendData()
        {
        }

        #endregion

        #region Properties

        [Data("FBUserIsAppFriend", 0u, false)]
        public bool IsAppFriend { get; set; }

        #endregion
    }
}
