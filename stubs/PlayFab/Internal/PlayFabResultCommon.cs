/*
 * Stand-in for the PlayFab SDK's common base of every call result (the game's backend).
 */
namespace PlayFab.Internal
{
    public class PlayFabResultCommon
    {
    }
}
