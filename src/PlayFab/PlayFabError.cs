/*
 * Carries a failed PlayFab call's HTTP code and status, error code, message and keyed detail
 * lists.
 */
using System.Collections.Generic;

namespace PlayFab
{
    public class PlayFabError
    {
        public int HttpCode;
        public string HttpStatus;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }
}
