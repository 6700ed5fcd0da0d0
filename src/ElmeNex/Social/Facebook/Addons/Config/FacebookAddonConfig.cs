/*
 * Settings for the Facebook addon: stored credentials and login flags. Each Data attribute
 * declares a default: an empty name and password, auto-login off, and remember-login on. UserEmail
 * has no Data attribute.
 */
#region NameSpaces

using ElmeNex.Core.Addons.Config;
using ElmeNex.Core.Data.Attributes;

#endregion

namespace ElmeNex.Social.Facebook.Addons.Config
{
    [DataClass("FBCFG", 0u, 0u)]
    public class FacebookAddonConfig : AddonConfig
    {
        #region Constructors

        public FacebookAddonConfig()
        {
        }
        #endregion

        #region Properties

        [Data("name", 0u, "")]
        public string UserName { get; set; }

        [Data("pwd", 0u, "")]
        public string UserPassword { get; set; }

        [Data("autologin", 0u, false)]
        public bool AutoLoginOnStart { get; set; }

        [Data("rememberlogin", 0u, true)]
        public bool RememberLogin { get; set; }

        public string UserEmail { get; set; }

        /// <summary>
        /// True only when both name and password are non-empty; the AutoLoginOnStart flag is not
        /// consulted.
        /// </summary>
        public bool CanAutoLogin
        {
            get
            {
                return !(string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(UserPassword));
            }
        }
        #endregion
    }
}
