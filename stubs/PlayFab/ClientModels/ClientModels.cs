/*
 * Stand-in for the PlayFab SDK's client models (the game's backend) that src does not hold: the
 * requests and results of the login, link, unlink and user-data calls the game makes, with the
 * properties it sets.
 */
using System.Collections.Generic;
using PlayFab.Internal;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data { get; set; }
        public List<string> KeysToRemove { get; set; }
        public UserDataPermission? Permission { get; set; }
    }

    public class UpdateUserDataResult : PlayFabResultCommon { }

    /// <summary>
    /// Only PlayFabId is carried here; the SDK's login result also holds the session ticket,
    /// whether the account was newly created, and more.
    /// </summary>
    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId { get; set; }
    }

    /// <summary>
    /// This and the other login requests here keep only these fields; the SDK's also take options
    /// such as InfoRequestParameters.
    /// </summary>
    public class LoginWithCustomIDRequest
    {
        public string CustomId { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithEmailAddressRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string TitleId { get; set; }
    }

    public class LoginWithFacebookRequest
    {
        public string AccessToken { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithGoogleAccountRequest
    {
        public string AccessToken { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithKongregateRequest
    {
        public string AuthTicket { get; set; }
        public string KongregateId { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithPlayFabRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string TitleId { get; set; }
    }

    public class LoginWithSteamRequest
    {
        public string SteamTicket { get; set; }
        public string TitleId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    /// <summary>
    /// The SDK's link requests also take ForceLink, which this stub and its link calls lack.
    /// </summary>
    public class LinkCustomIDRequest
    {
        public string CustomId { get; set; }
    }

    public class LinkAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
    }

    public class LinkFacebookAccountRequest
    {
        public string AccessToken { get; set; }
    }

    public class LinkGoogleAccountRequest
    {
        public string AccessToken { get; set; }
    }

    public class LinkKongregateAccountRequest
    {
        public string AuthTicket { get; set; }
        public string KongregateId { get; set; }
    }

    public class LinkSteamAccountRequest
    {
        public string SteamTicket { get; set; }
    }

    public class UnlinkCustomIDRequest
    {
        public string CustomId { get; set; }
    }

    public class UnlinkAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
    }

    public class UnlinkFacebookAccountRequest { }

    public class UnlinkGoogleAccountRequest { }

    public class UnlinkKongregateAccountRequest { }

    public class UnlinkSteamAccountRequest { }

    public class LinkCustomIDResult : PlayFabResultCommon { }

    public class LinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class LinkFacebookAccountResult : PlayFabResultCommon { }

    public class LinkGoogleAccountResult : PlayFabResultCommon { }

    public class LinkKongregateAccountResult : PlayFabResultCommon { }

    public class LinkSteamAccountResult : PlayFabResultCommon { }

    public class UnlinkCustomIDResult : PlayFabResultCommon { }

    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class UnlinkFacebookAccountResult : PlayFabResultCommon { }

    public class UnlinkGoogleAccountResult : PlayFabResultCommon { }

    public class UnlinkKongregateAccountResult : PlayFabResultCommon { }

    public class UnlinkSteamAccountResult : PlayFabResultCommon { }
}
