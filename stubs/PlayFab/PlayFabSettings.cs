/*
 * Stand-in for the PlayFab SDK's settings (the game's backend): the title id the game sets before
 * its calls.
 */
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }
}
