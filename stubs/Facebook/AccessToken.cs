/*
 * Stand-in for the Facebook SDK's access token: the token of the signed-in local user, kept by the
 * FB stand-in while the session lasts (CurrentAccessToken is null when nobody is signed in).
 */
using System;

namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId, DateTime expirationTime)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }
    }
}
