/*
 * Wraps the PlayFab client API for a Unity game: it logs in through several providers, links and
 * unlinks accounts, and saves or loads one savegame string in the player's user data. SetUserData
 * compresses a stream with LZMA and Base64-encodes it. It then prefixes the text with an install
 * id and a compression marker, joined by '&', and splits it across the keys Data0, Data1 and so
 * on. GetUserData reads those keys back in order, rebuilds the text, and decompresses it into
 * playfabPlayerData, trying LZ4 when LZMA fails. Results reach callers through the public
 * UnityEvent fields, and lastDataToken ties the two calls together: the key count from a load
 * decides which stale keys a later save removes.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.App;
using ElmeNex.Core.Addons;
using ElmeNex.Serializers.Playfab.Addons;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.PlayerPrefs.Events;
using UnityEngine.Events;
using ElmeNex.Serializers.Data.Chain;

namespace ElmeNex.Serializers.Playfab.Utils
{
    /// <summary>
    /// Keeps per-instance state (the last loaded player data, the key count and the cached key
    /// list), so a load and the saves that depend on it should go through the same instance.
    /// </summary>
    public class PlayfabHelper
    {
        /// <summary>
        /// Concrete, non-generic UnityEvent subclasses marked Serializable, so Unity can serialize
        /// these events and expose them to listeners set up in the editor. The string argument
        /// carries a PlayFab id, an error message or a provider label, depending on the event.
        /// </summary>
        [Serializable] public class SetSlotEvent : UnityEngine.Events.UnityEvent { }
        [Serializable] public class SlotErrorEvent : UnityEngine.Events.UnityEvent<string> { }
        [Serializable] public class LoginEvent : UnityEngine.Events.UnityEvent<string> { }
        [Serializable] public class LogoutEvent : UnityEngine.Events.UnityEvent<string> { }
        [Serializable] public class LoginErrorEvent : UnityEngine.Events.UnityEvent<string> { }
        [Serializable] public class GetUserDataEvent : UnityEngine.Events.UnityEvent { }
        [Serializable] public class LinkEvent : UnityEngine.Events.UnityEvent<string> { }
        [Serializable] public class UnlinkEvent : UnityEngine.Events.UnityEvent<string> { }

        /// <summary>
        /// Prefix of the user-data keys that hold the savegame; chunk n is stored under "Data" + n,
        /// for example Data0, Data1.
        /// </summary>
        public const string DATA_TOKEN = "Data";
        /// <summary>
        /// Separates the install id, the compression marker and the start of the Base64 payload
        /// inside Data0. Base64 text contains no '&amp;', so the payload itself is not split
        /// further.
        /// </summary>
        private const char CONTROLCHARACTER = '&';

        /// <summary>
        /// Replaced with a new instance on every successful GetUserData, so references taken before
        /// a load keep the old data.
        /// </summary>
        public PlayfabPlayerData playfabPlayerData = new PlayfabPlayerData();
        public LoginEvent OnLoginEvent = new LoginEvent();
        public LogoutEvent OnLogoutEvent = new LogoutEvent();
        public GetUserDataEvent OnGetUserDataEvent = new GetUserDataEvent();
        public SetSlotEvent OnSetSlotEvent = new SetSlotEvent();
        public LinkEvent OnLinkEvent = new LinkEvent();
        public UnlinkEvent OnUnlinkEvent = new UnlinkEvent();
        public LoginErrorEvent OnLoginErrorEvent = new LoginErrorEvent();
        public SlotErrorEvent OnSlotErrorEvent = new SlotErrorEvent();

        /// <summary>
        /// Number of keys returned by the last GetUserData, counting every user-data key and not
        /// only the Data ones. SetUserData removes keys from Data{dataTokenKey} up to
        /// Data{lastDataToken-1}. It stays 0 until a load succeeds, and in that case a save removes
        /// nothing.
        /// </summary>
        private int lastDataToken = 0;
        /// <summary>
        /// Set only after a decompression succeeds; the finally block in GetUserData checks it to
        /// decide whether the remote savegame is erased.
        /// </summary>
        private bool dataIsReady = false;

        /// <summary>
        /// Kept from the last load so the erase path can read the raw values.
        /// </summary>
        private GetUserDataResult _currentRemoteData;
        /// <summary>
        /// Names of the Data keys that made up the last loaded savegame; they are passed as
        /// KeysToRemove when that savegame cannot be decoded.
        /// </summary>
        private List<string> cachedUserDataKeysList = new List<string>();

        /// <summary>
        /// Looks up the backend addon registered under the PlayFab token. Returns null when the
        /// GameApp singleton does not exist or when the registered addon is not a
        /// PlayfabSerializerBackendAddon.
        /// </summary>
        public PlayfabSerializerBackendAddon GetPlayfabAddon()
        {
            return (Singleton<GameApp>.Instance != null? Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(PlayfabSerializerBackendAddon.PLAYFAB_TOKEN) as PlayfabSerializerBackendAddon : null);
        }

        /// <summary>
        /// Loads all of the player's user data and rebuilds the savegame from the Data keys. The
        /// callback and OnGetUserDataEvent run only after the request completes. When Data0 is
        /// absent they still run, with an empty PlayfabPlayerData. A failed request goes to
        /// OnSlotError instead.
        /// </summary>
        public void GetUserData(Action<PlayfabPlayerData> callback = null)
        {
            // Setting Keys to null asks for every key of the user, so the result holds the full
            // count that lastDataToken needs.
            GetUserDataRequest request = new GetUserDataRequest()
            {
                Keys = null
            };

            PlayFabClientAPI.GetUserData(request, (GetUserDataResult success) =>
            {
                playfabPlayerData = new PlayfabPlayerData();

                _currentRemoteData = success;

                // Example: with keys Data0, Data1 and Data2 present, lastDataToken becomes 3.
                lastDataToken = success.Data.Count;

                if (success.Data.ContainsKey(DATA_TOKEN + 0))
                {
                    cachedUserDataKeysList.Clear();
                    playfabPlayerData.LastUpdated = success.Data[DATA_TOKEN + 0].LastUpdated;
                    
                    // Data0 has the form installId&marker&payloadStart. data[0] is the install id,
                    // data[1] is the compression marker written by SetUserData, and data[2] is the
                    // first part of the Base64 text.
                    var data = success.Data[DATA_TOKEN + 0].Value.Split(CONTROLCHARACTER);
                    cachedUserDataKeysList.Add((DATA_TOKEN + 0).ToString());
                    playfabPlayerData.InstallId = data[0];
                    var compressionTypeProcedure = data[1];
                    var stream = data[2];

                    // Appends Data1, Data2 and so on in order, stopping at the first missing or
                    // empty key. Example: Data0 "id&1&AAA", Data1 "BBB" and Data2 "" give the
                    // stream "AAABBB" and the cached keys Data0 and Data1.
                    for (int i = 1; i < success.Data.Count; i++)
                    {
                        if (!success.Data.ContainsKey(DATA_TOKEN + i))
                        {
                            break;
                        }
                        
                        if (success.Data[DATA_TOKEN + i].Value == string.Empty)
                        {
                            break;
                        }

                        stream += success.Data[DATA_TOKEN + i].Value;
                        cachedUserDataKeysList.Add((DATA_TOKEN + i).ToString());
                    }

                    if (!string.IsNullOrEmpty(stream))
                    {
                        // First attempt: Base64 decode, then LZMA decompress, which is the format
                        // SetUserData writes.
                        try
                        {
                            byte[] decompressedBytes;
                            DecompressTheStream(stream, out decompressedBytes);
                            playfabPlayerData.Data = System.Text.Encoding.UTF8.GetString(decompressedBytes);
                            dataIsReady = true;
                        }
                        catch (Exception exc)
                        {
                            // A FormatException means the text is not valid Base64, so the LZ4
                            // attempt, which decodes the same text, is skipped. Any other failure
                            // is treated as an LZMA decode error, and the decoded bytes are tried
                            // as LZ4 instead.
                            if(!(exc is FormatException))
                            {
                                byte[] base64EncodedBytes = System.Convert.FromBase64String(stream);
                                byte[] decompressedBytes;
                                (new LZ4SerializationLink()).Deserialize(base64EncodedBytes, out decompressedBytes);
                                playfabPlayerData.Data = System.Text.Encoding.UTF8.GetString(decompressedBytes);
                                dataIsReady = true;
                            }
                        }
                        finally
                        {
                            // Reached when neither decoder produced data. The caller and listeners
                            // receive the still-empty player data, and then the Data keys of the
                            // broken savegame are deleted remotely.
                            if (!dataIsReady)
                            {
                                Core.Debug.Logger.LogError("Unable to decompress the savegame. The data has been lost. Registering the Playfab serializer and erasing the remote savegame...");
                                if (callback != null)
                                {
                                    callback(playfabPlayerData);
                                }
                                OnGetUserDataSuccess();

                                // Copies the current value of every key from Data0 up to
                                // Data{Count-1}. DeleteUserCurrentData clears this dictionary
                                // before sending, so only the key list shapes the request.
                                Dictionary<string, string> currentData = new Dictionary<string, string>(cachedUserDataKeysList.Count);
                                for (int i = 0; i < _currentRemoteData.Data.Count; i++)
                                {
                                    currentData.Add(DATA_TOKEN + i, _currentRemoteData.Data[DATA_TOKEN + i].Value);
                                }

                                DeleteUserCurrentData(currentData, cachedUserDataKeysList);
                            }                         
                        }
                    }
                }

                // Hands the rebuilt or empty player data to the caller, then raises
                // OnGetUserDataEvent.
                if (callback != null)
                {
                    callback(playfabPlayerData);
                }
                OnGetUserDataSuccess();
            }, OnSlotError);
        }

        /// <summary>
        /// Sends an update that writes no values and removes every key in keysToRemove. On success,
        /// the optional callback runs before OnSetSlotEvent.
        /// </summary>
        private void DeleteUserCurrentData(Dictionary<string, string> currentData, List<string> keysToRemove, Action callback = null)
        {
            currentData.Clear();

            UpdateUserDataRequest updateDataRequest = new UpdateUserDataRequest()
            {
                Data = currentData, // the values to update, not the only one to send. We don't want to modify the data so we don't pass any data.
                KeysToRemove = keysToRemove,
                Permission = UserDataPermission.Public
            };

            PlayFabClientAPI.UpdateUserData(updateDataRequest, (UpdateUserDataResult updateUserDataResult) =>
            {
                if (callback != null)
                {
                    callback();
                }
                OnSetSlotDataSuccess(updateUserDataResult);
            }, OnSlotError);
        }

        /// <summary>
        /// Saves a stream as the remote savegame, in chunks of at most chunkSize characters and at
        /// most maxValues chunks. Beyond those limits the save is logged and abandoned without
        /// sending any request. The callback runs only after PlayFab confirms the update.
        /// </summary>
        public void SetUserData(MemoryStream stream, string installId, int chunkSize, int maxValues, Action callback = null)
        {
            Dictionary<string, string> currentData = new Dictionary<string, string>(maxValues);
            int dataTokenKey = 0;
            byte[] compressedBytes;
            CompressTheStream(stream, installId, out compressedBytes);
            var base64Encoded = System.Convert.ToBase64String(compressedBytes);
            // The marker 1 after the install id records the format. A null install id becomes
            // empty, so Data0 then starts with '&'.
            var fullString = (string.IsNullOrEmpty(installId) ? string.Empty : installId) + CONTROLCHARACTER + 1 + CONTROLCHARACTER + base64Encoded;
            // Example: a fullString of 2500 characters with chunkSize 1000 gives chunks of 1000,
            // 1000 and 500 characters under Data0, Data1 and Data2, and dataTokenKey ends at 3.
            for (int i = 0; i < fullString.Length; i += chunkSize)
            {
                // Clamp limits each substring to what is left of the string, so the last chunk is
                // shorter rather than running past the end.
                if (fullString.Substring(i, Mathf.Clamp(chunkSize, 0, fullString.Substring(i).Length)).Length > chunkSize)
                {
                    Core.Debug.Logger.LogError(string.Format("[PlayfabHelper] - SetUserData: {0} has a lenght greater than the maximum currently set to {1}. Cancelling the remote save.", DATA_TOKEN + dataTokenKey, chunkSize));
                    return;
                }
                currentData.Add(DATA_TOKEN + dataTokenKey, fullString.Substring(i, Mathf.Clamp(chunkSize, 0, fullString.Substring(i).Length)));
                dataTokenKey++;
            }

            // The whole string is split before the count is checked, so the limit applies to the
            // final number of keys. Example: 3 chunks with maxValues 2 abort the save.
            if (dataTokenKey > maxValues)
            {
                Core.Debug.Logger.LogError(string.Format("[PlayfabHelper] - SetUserData: Can't split in more of {0} values and is using {1} values. Cancelling the remote save.", maxValues, currentData.Count));
                return;
            }

            // Deletes keys left over from a longer earlier save; without this, a later load would
            // append those stale chunks to the new payload. Example: lastDataToken 5 and
            // dataTokenKey 3 remove Data4 and Data3.
            List<string> keysToRemove = new List<string>(Mathf.Clamp((lastDataToken - dataTokenKey), 0, maxValues));
            for (int i = lastDataToken - 1; i >= dataTokenKey; i--)
            {
                keysToRemove.Add(DATA_TOKEN + i);
            }

            UpdateUserDataRequest updateDataRequest = new UpdateUserDataRequest()
            {
                Data = currentData, // the values to update, not the only one to send.
                KeysToRemove = keysToRemove,
                Permission = UserDataPermission.Public
            };

            PlayFabClientAPI.UpdateUserData(updateDataRequest, (UpdateUserDataResult updateUserDataResult) =>
            {
                if (callback != null)
                {
                    callback();
                }
                OnSetSlotDataSuccess(updateUserDataResult);
            }, OnSlotError);
        }

        /// <summary>
        /// LZMA-compresses the full content of the stream. ToArray copies the whole buffer, so the
        /// stream's current position does not change what is saved.
        /// </summary>
        private void CompressTheStream(MemoryStream stream, string installId, out byte[] Compressed)
        {
            Compressed = SevenZip.Compression.LZMA.SevenZipHelper.Compress(stream.ToArray(), null);
        }

        /// <summary>
        /// Reverses CompressTheStream after Base64 decoding. It throws FormatException for text
        /// that is not valid Base64, which GetUserData relies on to skip the LZ4 fallback.
        /// </summary>
        private void DecompressTheStream(string base64source, out byte[] output)
        {
            byte[] bytesSource = System.Convert.FromBase64String(base64source);
            output = SevenZip.Compression.LZMA.SevenZipHelper.Decompress(bytesSource, null);
        }

        /// <summary>
        /// Logs in with a caller-chosen id and creates the account if none exists. As with every
        /// login method here, the result reaches OnLogin and errors reach OnLoginError.
        /// </summary>
        public void LoginWithCustomID(string CustomId)
        {
            var request = new LoginWithCustomIDRequest
            {
                CustomId = CustomId,
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithCustomID(request, OnLogin, OnLoginError);
        }

        /// <summary>
        /// Identifies the player by the Android device id, so it depends on GetDeviceId and
        /// therefore on the Android Java classes.
        /// </summary>
        public void LoginWithDeviceID()
        {
            var request = new LoginWithAndroidDeviceIDRequest
            {
                AndroidDeviceId = GetDeviceId(),
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLogin, OnLoginError);
        }

        /// <summary>
        /// Unlike the provider logins, the email and username logins set no CreateAccount flag in
        /// the request.
        /// </summary>
        public void LoginWithEmail(string email, string password)
        {
            var request = new LoginWithEmailAddressRequest
            {
                Email = email,
                Password = password,
                TitleId = PlayFabSettings.TitleId
            };
            PlayFabClientAPI.LoginWithEmailAddress(request, OnLogin, OnLoginError);
        }

        public void LoginWithFacebook(string accessToken)
        {
            var request = new LoginWithFacebookRequest
            {
                AccessToken = accessToken,
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithFacebook(request, OnLogin, OnLoginError);
        }

        public void LoginWithGoogle(string token)
        {
            var request = new LoginWithGoogleAccountRequest
            {
                AccessToken = token,
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithGoogleAccount(request, OnLogin, OnLoginError);
        }

        public void LoginWithKongregate(string authTicket, string KongregateId)
        {
            var request = new LoginWithKongregateRequest
            {
                AuthTicket = authTicket,
                KongregateId = KongregateId,
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithKongregate(request, OnLogin, OnLoginError);
        }

        public void LoginWithPlayfab(string userName, string password)
        {
            var request = new LoginWithPlayFabRequest
            {
                Username = userName,
                Password = password,
                TitleId = PlayFabSettings.TitleId
            };
            PlayFabClientAPI.LoginWithPlayFab(request, OnLogin, OnLoginError);
        }

        public void LoginWithSteam(string steamTicket)
        {
            var request = new LoginWithSteamRequest
            {
                SteamTicket = steamTicket,
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithSteam(request, OnLogin, OnLoginError);
        }

        /// <summary>
        /// Reads Settings.Secure "android_id" through the content resolver of the current Unity
        /// activity. These Java classes exist only on an Android player.
        /// </summary>
        private string GetDeviceId()
        {
            AndroidJavaClass clsUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject objActivity = clsUnity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject objResolver = objActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass clsSecure = new AndroidJavaClass("android.provider.Settings$Secure");
            return clsSecure.CallStatic<string>("getString", objResolver, "android_id");
        }


        /// Link
        public void LinkCustomID(string CustomId)
        {
            var request = new LinkCustomIDRequest
            {
                CustomId = CustomId
            };
            // Passing the OnLink method group lets the compiler pick the overload that matches the
            // request's result type, so OnLinkEvent receives the matching provider label. Link
            // errors share OnLoginError with the logins.
            PlayFabClientAPI.LinkCustomID(request, OnLink, OnLoginError);
        }

        public void LinkDeviceID()
        {
            var request = new LinkAndroidDeviceIDRequest
            {
                AndroidDeviceId = GetDeviceId()
            };
            PlayFabClientAPI.LinkAndroidDeviceID(request, OnLink, OnLoginError);
        }

        public void LinkFacebook(string accessToken)
        {
            var request = new LinkFacebookAccountRequest
            {
                AccessToken = accessToken
            };
            PlayFabClientAPI.LinkFacebookAccount(request, OnLink, OnLoginError);
        }

        public void LinkGoogle(string token)
        {
            var request = new LinkGoogleAccountRequest
            {
                AccessToken = token
            };
            PlayFabClientAPI.LinkGoogleAccount(request, OnLink, OnLoginError);
        }

        public void LinkKongregate(string authTicket, string KongregateId)
        {
            var request = new LinkKongregateAccountRequest
            {
                AuthTicket = authTicket,
                KongregateId = KongregateId
            };
            PlayFabClientAPI.LinkKongregate(request, OnLink, OnLoginError);
        }

        public void LinkSteam(string steamTicket)
        {
            var request = new LinkSteamAccountRequest
            {
                SteamTicket = steamTicket
            };
            PlayFabClientAPI.LinkSteamAccount(request, null, OnLoginError);
        }

        /// Unlink
        public void UnlinkCustomID(string CustomId)
        {
            var request = new UnlinkCustomIDRequest
            {
                CustomId = CustomId
            };
            // Unlink calls report through the OnUnlink overloads with a provider label; their
            // errors also go to OnLoginError.
            PlayFabClientAPI.UnlinkCustomID(request, OnUnlink, OnLoginError);
        }

        public void UnlinkDeviceID()
        {
            var request = new UnlinkAndroidDeviceIDRequest
            {
                AndroidDeviceId = GetDeviceId()
            };
            PlayFabClientAPI.UnlinkAndroidDeviceID(request, OnUnlink, OnLoginError);
        }

        public void UnlinkFacebook(string accessToken)
        {
            var request = new UnlinkFacebookAccountRequest();
            PlayFabClientAPI.UnlinkFacebookAccount(request, OnUnlink, OnLoginError);
        }

        public void UnlinkGoogle(string token)
        {
            var request = new UnlinkGoogleAccountRequest();
            PlayFabClientAPI.UnlinkGoogleAccount(request, OnUnlink, OnLoginError);
        }

        public void UnlinkKongregate(string authTicket, string KongregateId)
        {
            var request = new UnlinkKongregateAccountRequest();
            PlayFabClientAPI.UnlinkKongregate(request, OnUnlink, OnLoginError);
        }

        public void UnlinkSteam(string steamTicket)
        {
            var request = new UnlinkSteamAccountRequest();
            PlayFabClientAPI.UnlinkSteamAccount(request, OnUnlink, OnLoginError);
        }

        #region events
        /// <summary>
        /// Passes the PlayFab id of the logged-in player to OnLoginEvent listeners.
        /// </summary>
        void OnLogin(LoginResult result)
        {
            OnLoginEvent.Invoke(result.PlayFabId);
        }

        void OnLink(LinkAndroidDeviceIDResult result)
        {
            OnLinkEvent.Invoke("DeviceID");
        }

        void OnLink(LinkCustomIDResult result)
        {
            OnLinkEvent.Invoke("CustomID");
        }

        void OnLink(LinkFacebookAccountResult result)
        {
            OnLinkEvent.Invoke("Facebook");
        }

        void OnLink(LinkGoogleAccountResult result)
        {
            OnLinkEvent.Invoke("Google");
        }

        void OnLink(LinkKongregateAccountResult result)
        {
            OnLinkEvent.Invoke("Kongregate");
        }

        /// Unlink
        void OnUnlink(UnlinkAndroidDeviceIDResult result)
        {
            OnUnlinkEvent.Invoke("DeviceID");
        }

        void OnUnlink(UnlinkCustomIDResult result)
        {
            OnUnlinkEvent.Invoke("CustomID");
        }

        void OnUnlink(UnlinkFacebookAccountResult result)
        {
            OnUnlinkEvent.Invoke("Facebook");
        }

        void OnUnlink(UnlinkGoogleAccountResult result)
        {
            OnUnlinkEvent.Invoke("Google");
        }

        void OnUnlink(UnlinkKongregateAccountResult result)
        {
            OnUnlinkEvent.Invoke("Kongregate");
        }

        void OnUnlink(UnlinkSteamAccountResult result)
        {
            OnUnlinkEvent.Invoke("Steam");
        }

        void OnGetUserDataSuccess()
        {
            OnGetUserDataEvent.Invoke();
        }

        /// <summary>
        /// The result is not forwarded, so listeners learn only that the update succeeded.
        /// </summary>
        void OnSetSlotDataSuccess(UpdateUserDataResult result)
        {
            OnSetSlotEvent.Invoke();
        }

        void OnLoginError(PlayFabError error)
        {
            OnLoginErrorEvent.Invoke(error.ErrorMessage);
        }

        /// <summary>
        /// Shared by load, save and erase requests, so from the event alone a listener cannot tell
        /// which of them failed.
        /// </summary>
        void OnSlotError(PlayFabError error)
        {
            OnSlotErrorEvent.Invoke(error.ErrorMessage);
        }
        #endregion
    }
}
