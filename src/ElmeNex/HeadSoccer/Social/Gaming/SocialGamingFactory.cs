/*
 * Creates one shared GooglePlayServices instance on the first Build call and hands it out as
 * ISocialGaming. The enableLogging flag only has an effect on that first call, because every later
 * call returns the cached object.
 */
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace ElmeNex.HeadSoccer.Social.Gaming {
    public class SocialGamingFactory {
        private static GooglePlayServices googlePlayServices = null;

        protected SocialGamingFactory() {
        }

        /// <summary>
        /// Build the SocialGamingManager specific for the corresponding platform.
        /// </summary>
        /// <returns>The build.</returns>
        public static ISocialGaming Build(bool enableLogging = false) {
            if (googlePlayServices == null) {
                googlePlayServices = new GooglePlayServices(enableLogging);
            }
            return googlePlayServices;
        }
    }
}
