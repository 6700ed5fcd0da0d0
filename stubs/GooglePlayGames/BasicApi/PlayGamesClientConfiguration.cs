/*
 * Stand-in for the Google Play Games plugin's client configuration (game services sign-in): the game
 * builds the default one and hands it to PlayGamesPlatform.InitializeInstance.
 */
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
