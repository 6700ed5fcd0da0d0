/* Stand-in for the engine's plain user profile (SocialPlatforms.Impl), for platforms to fill in. */
namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile()
        {
        }

        public UserProfile(string name, string id, bool friend, Texture2D image)
        {
            userName = name;
            this.id = id;
            isFriend = friend;
            this.image = image;
        }

        public string userName { get; set; } = "Uninitialized";
        public string id { get; set; } = "0";
        public bool isFriend { get; set; }
        public Texture2D image { get; set; } = Texture2D.blackTexture;
    }
}
