/*
 * Holds the signed-in player's social profile inside the saved user data. Id, name, locale and
 * score are persisted through Data attributes with the defaults shown. The avatar texture and its
 * URL live only in memory. The login addon fills these fields, and SetAvatar and DestroyAvatar
 * manage the texture's lifetime.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.SaveGame.Data;
using ElmeNex.Core.Utils.Converter;
using ElmeNex.Social.Addons.Interfaces.Me;
using ElmeNex.Social.Facebook.Addons;
using UnityEngine;

namespace ElmeNex.Social.Facebook.SaveGame.Data
{
    [DataClass("FBU")]
    public class FacebookAddonUserData : AddonUserData, ISocialMe
    {
        public FacebookAddonUserData()
        {

        }

        // Base
        public string AddonType => FacebookBackendAddon.FACEBOOK_TOKEN;


        // Contents
        [Data("FBUserId", "")]
        public string UserID { get; set; }


        [Data("FBUserName", "Unknown")]
        public string Name { get; set; }

        /// <summary>
        /// Unlike the other fields, this one is marked with the encrypted flag in its Data
        /// attribute.
        /// </summary>
        [Data("FBUserLocale", "en_US", _encrypted: true)]
        public string Locale { get; set; }

        [Data("FBUserScore", 0)]
        public long Score { get; set; }

        // Use to store the downloaded Avatar in memory
        public Texture2D Avatar { get; private set; }

        // This URL is used to download the Avatar and Load it in 
        // the Avatar Texture2D. This is not serialized
        public string AvatarURL { get; set; }

        // Avatar Handling
        public void SetAvatar(Texture2D avatar)
        {
            // Frees the previous texture first, so replacing an avatar does not keep the old one
            // alive.
            DestroyAvatar();

            Avatar = avatar;
        }

        public void DestroyAvatar()
        {
            if (Avatar != null)
            {
                Object.Destroy(Avatar);

                // Cleared after destroying, so a repeated call finds null and does nothing.
                Avatar = null;
            }
        }

        // Private methods
        void OnDestroy()
        {
            DestroyAvatar();
        }
    }
}
