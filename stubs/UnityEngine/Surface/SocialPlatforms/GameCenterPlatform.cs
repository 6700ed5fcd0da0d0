/* Stand-in for the engine's iOS Game Center platform: Game Center is absent, so it is the local platform. */
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
    }
}
