/*
 * Stand-in for the PlayFab SDK's client API (the game's backend), kept on this machine. Accounts
 * live under the folder PlayFabUsers in Application.persistentDataPath (or the folder the
 * environment variable PLAYFAB_DATA_PATH names, to share one backend between installs):
 * accounts.json maps each login identity ("Facebook:<user id>", "AndroidDeviceID:<id>", ...) to a
 * PlayFabId, and <PlayFabId>/userdata.json holds that player's user data. A Facebook login is
 * checked against the tokens the Facebook stand-in issued. The login lasts for the run of the app (a
 * fresh engine world starts logged out). Every call does its work at once and answers through the
 * player loop on a later frame; failures come as PlayFabError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using PlayFab.Internal;
using UnityEngine;

namespace PlayFab
{
    /// <summary>
    /// Unlike the SDK, which sends every call to the PlayFab web service over HTTPS, each call here
    /// only reads and writes JSON files under Root, so accounts and data exist only in that folder.
    /// </summary>
    public static class PlayFabClientAPI
    {
        private const string AccountsFile = "accounts.json";
        private const string UserDataFileName = "userdata.json";

        private static string s_playFabId;
        private static string s_sessionRoot;
        private static GameObject s_run;

        private sealed class UserDataFile
        {
            public uint DataVersion;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        }

        private sealed class CallFailed : Exception
        {
            public readonly PlayFabError Error;

            public CallFailed(PlayFabErrorCode code, string message) : base(message)
            {
                Error = new PlayFabError
                {
                    HttpCode = code == PlayFabErrorCode.NotAuthenticated ? 401 : 400,
                    HttpStatus = code == PlayFabErrorCode.NotAuthenticated ? "Unauthorized" : "BadRequest",
                    Error = code,
                    ErrorMessage = message
                };
            }
        }

        /// <summary>A session belongs to the backend folder and the run it was opened in.</summary>
        public static bool IsClientLoggedIn()
        {
            return s_playFabId != null && s_sessionRoot == Root && s_run != null;
        }

        #region Login
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // TitleId is ignored here, as in all the logins below; the SDK sends the call to that
            // title, or to PlayFabSettings.TitleId, and throws when neither is set.
            Call("LoginWithCustomID", () => LogIn("CustomID", request.CustomId, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LoginWithAndroidDeviceID", () => LogIn("AndroidDeviceID", request.AndroidDeviceId, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // Password is never checked here, so any password opens an existing email account; the
            // SDK's backend rejects a wrong password.
            Call("LoginWithEmailAddress", () => LogIn("Email", request.Email, false), resultCallback, errorCallback);
        }

        public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LoginWithFacebook", () => LogIn("Facebook", FacebookUser(request.AccessToken), request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The access token itself is the identity key here, so each new token is another
            // account; the SDK's backend checks the token with Google and keys the account on the
            // Google user.
            Call("LoginWithGoogleAccount", () => LogIn("Google", request.AccessToken, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithKongregate(LoginWithKongregateRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // AuthTicket is ignored here and KongregateId alone picks the account; the SDK's
            // backend checks the ticket with Kongregate.
            Call("LoginWithKongregate", () => LogIn("Kongregate", request.KongregateId, request.CreateAccount), resultCallback, errorCallback);
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // As with the email login, Password is never checked here, while the SDK's backend
            // rejects a wrong one.
            Call("LoginWithPlayFab", () => LogIn("Username", request.Username, false), resultCallback, errorCallback);
        }

        public static void LoginWithSteam(LoginWithSteamRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // The ticket itself is the identity key here, so each new ticket is another account;
            // the SDK's backend validates it with Steam and keys the account on the Steam user.
            Call("LoginWithSteam", () => LogIn("Steam", request.SteamTicket, request.CreateAccount), resultCallback, errorCallback);
        }
        #endregion

        #region Link and unlink
        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LinkCustomID", () => Link<LinkCustomIDResult>("CustomID", request.CustomId), resultCallback, errorCallback);
        }

        public static void LinkAndroidDeviceID(LinkAndroidDeviceIDRequest request, Action<LinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LinkAndroidDeviceID", () => Link<LinkAndroidDeviceIDResult>("AndroidDeviceID", request.AndroidDeviceId), resultCallback, errorCallback);
        }

        public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("LinkFacebookAccount", () => Link<LinkFacebookAccountResult>("Facebook", FacebookUser(request.AccessToken)), resultCallback, errorCallback);
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // As at login, the token itself is linked here rather than the Google user it belongs
            // to.
            Call("LinkGoogleAccount", () => Link<LinkGoogleAccountResult>("Google", request.AccessToken), resultCallback, errorCallback);
        }

        public static void LinkKongregate(LinkKongregateAccountRequest request, Action<LinkKongregateAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // AuthTicket is ignored here, unlike the SDK's backend, which checks it with
            // Kongregate.
            Call("LinkKongregate", () => Link<LinkKongregateAccountResult>("Kongregate", request.KongregateId), resultCallback, errorCallback);
        }

        public static void LinkSteamAccount(LinkSteamAccountRequest request, Action<LinkSteamAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // As at login, the ticket itself is linked here rather than the Steam user it belongs
            // to.
            Call("LinkSteamAccount", () => Link<LinkSteamAccountResult>("Steam", request.SteamTicket), resultCallback, errorCallback);
        }

        public static void UnlinkCustomID(UnlinkCustomIDRequest request, Action<UnlinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkCustomID", () => Unlink<UnlinkCustomIDResult>("CustomID", request.CustomId), resultCallback, errorCallback);
        }

        public static void UnlinkAndroidDeviceID(UnlinkAndroidDeviceIDRequest request, Action<UnlinkAndroidDeviceIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkAndroidDeviceID", () => Unlink<UnlinkAndroidDeviceIDResult>("AndroidDeviceID", request.AndroidDeviceId), resultCallback, errorCallback);
        }

        public static void UnlinkFacebookAccount(UnlinkFacebookAccountRequest request, Action<UnlinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkFacebookAccount", () => Unlink<UnlinkFacebookAccountResult>("Facebook", null), resultCallback, errorCallback);
        }

        public static void UnlinkGoogleAccount(UnlinkGoogleAccountRequest request, Action<UnlinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkGoogleAccount", () => Unlink<UnlinkGoogleAccountResult>("Google", null), resultCallback, errorCallback);
        }

        public static void UnlinkKongregate(UnlinkKongregateAccountRequest request, Action<UnlinkKongregateAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkKongregate", () => Unlink<UnlinkKongregateAccountResult>("Kongregate", null), resultCallback, errorCallback);
        }

        public static void UnlinkSteamAccount(UnlinkSteamAccountRequest request, Action<UnlinkSteamAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UnlinkSteamAccount", () => Unlink<UnlinkSteamAccountResult>("Steam", null), resultCallback, errorCallback);
        }
        #endregion

        #region User data
        /// <summary>
        /// The player's own data, or only the public data of another player; Keys narrows it, and
        /// IfChangedFromDataVersion gives no data while the version has not moved past it.
        /// </summary>
        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("GetUserData", () =>
            {
                string own = Session();
                string target = string.IsNullOrEmpty(request.PlayFabId) ? own : request.PlayFabId;
                if (target != own && !Directory.Exists(Path.Combine(Root, target)))
                {
                    throw new CallFailed(PlayFabErrorCode.AccountNotFound, "No player " + target);
                }
                UserDataFile file = ReadUserData(target);
                GetUserDataResult result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>(), DataVersion = file.DataVersion };
                if (request.IfChangedFromDataVersion.HasValue && file.DataVersion <= request.IfChangedFromDataVersion.Value)
                {
                    return result;
                }
                foreach (KeyValuePair<string, UserDataRecord> entry in file.Data)
                {
                    if ((request.Keys == null || request.Keys.Contains(entry.Key)) && (target == own || entry.Value.Permission == UserDataPermission.Public))
                    {
                        result.Data[entry.Key] = new UserDataRecord { Value = entry.Value.Value, LastUpdated = entry.Value.LastUpdated, Permission = entry.Value.Permission };
                    }
                }
                return result;
            }, resultCallback, errorCallback);
        }

        /// <summary>
        /// Sets the given keys (a null value removes its key) with the given permission (private when
        /// none), removes KeysToRemove and moves the data version on.
        /// </summary>
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Call("UpdateUserData", () =>
            {
                string own = Session();
                UserDataFile file = ReadUserData(own);
                if (request.Data != null)
                {
                    foreach (KeyValuePair<string, string> entry in request.Data)
                    {
                        if (entry.Value == null)
                        {
                            file.Data.Remove(entry.Key);
                        }
                        else
                        {
                            file.Data[entry.Key] = new UserDataRecord { Value = entry.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
                        }
                    }
                }
                if (request.KeysToRemove != null)
                {
                    foreach (string key in request.KeysToRemove)
                    {
                        file.Data.Remove(key);
                    }
                }
                file.DataVersion++;
                Directory.CreateDirectory(Path.Combine(Root, own));
                File.WriteAllText(Path.Combine(Root, own, UserDataFileName), JsonConvert.SerializeObject(file, Formatting.Indented));
                return new UpdateUserDataResult();
            }, resultCallback, errorCallback);
        }
        #endregion

        #region Backend
        private static string Root
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYFAB_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "PlayFabUsers") : path;
            }
        }

        private static void Call<TResult>(string name, Func<TResult> call, Action<TResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            TResult result = default(TResult);
            PlayFabError error = null;
            try
            {
                result = call();
                Debug.Log("[PlayFab] " + name + ": done");
            }
            catch (CallFailed failure)
            {
                error = failure.Error;
                Debug.LogWarning(string.Format("[PlayFab] {0}: {1} {2}", name, error.Error, error.ErrorMessage));
            }
            PlayFabCallbackRunner.Post(() =>
            {
                if (error == null && resultCallback != null)
                {
                    resultCallback(result);
                }
                else if (error != null && errorCallback != null)
                {
                    errorCallback(error);
                }
            });
        }

        private static string Session()
        {
            if (!IsClientLoggedIn())
            {
                // Here a call made without a login answers NotAuthenticated through the error
                // callback on a later frame; the SDK's client calls throw a PlayFabException at
                // once instead.
                throw new CallFailed(PlayFabErrorCode.NotAuthenticated, "Not logged in");
            }
            return s_playFabId;
        }

        private static string FacebookUser(string token)
        {
            string userId = Facebook.Unity.FB.UserIdOfToken(token);
            if (userId == null)
            {
                throw new CallFailed(PlayFabErrorCode.InvalidFacebookToken, "The Facebook access token is not valid");
            }
            return userId;
        }

        private static LoginResult LogIn(string kind, string value, bool? createAccount)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new CallFailed(PlayFabErrorCode.InvalidParams, kind + " is required");
            }
            Dictionary<string, string> accounts = ReadAccounts();
            string playFabId;
            if (!accounts.TryGetValue(kind + ":" + value, out playFabId))
            {
                if (createAccount != true)
                {
                    throw new CallFailed(PlayFabErrorCode.AccountNotFound, "No account for this " + kind);
                }
                playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
                accounts[kind + ":" + value] = playFabId;
                WriteAccounts(accounts);
            }
            s_playFabId = playFabId;
            s_sessionRoot = Root;
            if (s_run == null)
            {
                s_run = new GameObject("[PlayFab]");
                UnityEngine.Object.DontDestroyOnLoad(s_run);
            }
            return new LoginResult { PlayFabId = playFabId };
        }

        private static TResult Link<TResult>(string kind, string value) where TResult : new()
        {
            string own = Session();
            if (string.IsNullOrEmpty(value))
            {
                throw new CallFailed(PlayFabErrorCode.InvalidParams, kind + " is required");
            }
            Dictionary<string, string> accounts = ReadAccounts();
            string owner;
            if (accounts.TryGetValue(kind + ":" + value, out owner) && owner != own)
            {
                throw new CallFailed(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This " + kind + " belongs to another player");
            }
            accounts[kind + ":" + value] = own;
            WriteAccounts(accounts);
            return new TResult();
        }

        /// <summary>Unlinks the given identity, or with no value every identity of that kind, from the player.</summary>
        private static TResult Unlink<TResult>(string kind, string value) where TResult : new()
        {
            string own = Session();
            Dictionary<string, string> accounts = ReadAccounts();
            List<string> keys = accounts.Where(a => a.Value == own && (value == null ? a.Key.StartsWith(kind + ":") : a.Key == kind + ":" + value)).Select(a => a.Key).ToList();
            if (keys.Count == 0)
            {
                throw new CallFailed(PlayFabErrorCode.AccountNotLinked, "No " + kind + " is linked to this player");
            }
            foreach (string key in keys)
            {
                accounts.Remove(key);
            }
            WriteAccounts(accounts);
            return new TResult();
        }

        private static Dictionary<string, string> ReadAccounts()
        {
            string path = Path.Combine(Root, AccountsFile);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        private static void WriteAccounts(Dictionary<string, string> accounts)
        {
            Directory.CreateDirectory(Root);
            File.WriteAllText(Path.Combine(Root, AccountsFile), JsonConvert.SerializeObject(accounts, Formatting.Indented));
        }

        private static UserDataFile ReadUserData(string playFabId)
        {
            string path = Path.Combine(Root, playFabId, UserDataFileName);
            return File.Exists(path) ? JsonConvert.DeserializeObject<UserDataFile>(File.ReadAllText(path)) : new UserDataFile();
        }
        #endregion
    }
}
