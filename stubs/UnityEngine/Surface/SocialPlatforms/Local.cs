/* Stand-in for the engine's default social platform: a local user who is never signed in. */
using System;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        private readonly LocalUser _user = new LocalUser();

        public ILocalUser localUser { get { return _user; } }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            if (callback != null)
            {
                callback(new IUserProfile[0]);
            }
        }
    }
}
