/*
 * Stand-in for the PlayFab SDK's error codes (the game's backend): the ones the stand-in answers
 * with in PlayFabError.Error.
 */
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        InvalidParams = 1,
        NotAuthenticated,
        AccountNotFound,
        InvalidFacebookToken,
        LinkedAccountAlreadyClaimed,
        AccountNotLinked
    }
}
