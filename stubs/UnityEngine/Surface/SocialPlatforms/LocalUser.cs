/* Stand-in for the engine's plain local user (SocialPlatforms.Impl): signed in once a platform says so. */
namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : UserProfile, ILocalUser
    {
        public bool authenticated { get; set; }
    }
}
