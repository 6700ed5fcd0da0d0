/*
 * Stand-in for the Google Play Games plugin's types (and the Play services' Java types it wraps) that
 * only the plugin's partial copy in src names, in its interfaces and delegates. The game calls none
 * of their members.
 */
namespace GooglePlayGames.Native.PInvoke
{
    internal class PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>The game imports this namespace and uses nothing from it.</summary>
    internal static class SavedGamesUnused
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
    }
}
