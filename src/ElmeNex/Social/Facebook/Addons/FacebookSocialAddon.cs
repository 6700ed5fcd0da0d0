/*
 * Connects the shared social-addon framework to Facebook by routing friends, incoming requests
 * (exposed as messages), avatars, score posting and outgoing request messages through the
 * FacebookManager taken from the backend during initialization. The friend and message caches are
 * nested subclasses that call that manager asynchronously and return arrays, or null when the
 * first request fails. Avatars are queued on a DownloadManager owned by this component and ticked
 * from LateUpdate. When InitializeOnLoad is false, initialization and teardown follow Facebook
 * login and logout events from the required login addon. Invites, wall posts and stories are stubs
 * that return null or do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElmeNex.Core;
using ElmeNex.Core.Addons;
using static ElmeNex.Core.Addons.LoginAddon;
using ElmeNex.Core.App;
using ElmeNex.Core.Debug;
using ElmeNex.Core.Network.Downloader;
using ElmeNex.Core.Network.Downloader.Enums;
using ElmeNex.Core.Network.Downloader.Handlers;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Utils.Helpers;
using ElmeNex.Downloaders.Network.Downloader.Handlers;
using ElmeNex.Social.Addons;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Addons.Interfaces.Invite;
using ElmeNex.Social.Addons.Interfaces.Leaderboard;
using ElmeNex.Social.Addons.Interfaces.Me;
using ElmeNex.Social.Addons.Interfaces.Message;
using ElmeNex.Social.Addons.Interfaces.Wall;
using ElmeNex.Social.Facebook.Addons.Data;
using ElmeNex.Social.Facebook.Integration;
using ElmeNex.Social.Facebook.Network.Downloader.Handlers;
using ElmeNex.Social.Facebook.SaveGame.Data;
using UnityEngine;
using UnityEngine.Assertions;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Social.Facebook.Addons {
    /// <summary>
    /// RequireComponent guarantees the FacebookLoginAddon that AwakeImpl fetches with GetComponent
    /// is present on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(FacebookLoginAddon))]
    [DisallowMultipleComponent]
    public sealed class FacebookSocialAddon : SocialAddon {
        private FacebookLoginAddon m_loginAddon;
        /// <summary>
        /// Null until InitializeImpl runs and cleared again by DeinitializedImpl; the cache
        /// implementations, PostScoreImpl and RequestSendMessageImpl dereference it without a
        /// check, so they need the addon initialized.
        /// </summary>
        private FacebookManager m_facebookManager;
        /// <summary>
        /// Created in InitializeImpl and not released in DeinitializedImpl, so LateUpdate keeps
        /// ticking it after teardown.
        /// </summary>
        private DownloadManager m_avatarDownloader;

        public sealed class FB_CachedFriendList : CachedFriendList {
            public FB_CachedFriendList(Addon owner) : base(owner) { }

            /// <summary>
            /// Chains two requests: regular friends first and, only if that succeeds and
            /// RequestInvitableFriends is set, invitable friends appended to the same list. Both
            /// calls pass 50 as their last argument.
            /// </summary>
            protected override void PopulateListImpl(Action<ISocialFriend[]> callback) {
                FacebookSocialAddon _owner = m_owner as FacebookSocialAddon;
                _owner.m_facebookManager.RequestUserFriends ((success, friendList) => {
                    List<ISocialFriend> ret = new List<ISocialFriend>();
                    if (success) {
                        ret.AddRange(friendList.Select (f => f as ISocialFriend));
                        if (_owner.RequestInvitableFriends) {
                            _owner.m_facebookManager.RequestUserInvitableFriends ((ok, invitableList) => {
                                if (ok) {
                                    ret.AddRange(invitableList.Select(f => f as ISocialFriend));
                                }

                                // success is the outer flag and is already true here, so a failed
                                // invitable request still returns the regular friends rather than
                                // null.
                                callback.Invoke(success ? ret.ToArray() : null);
                            }, 50);
                        }
                        else {
                            callback.Invoke(success ? ret.ToArray() : null);
                        }
                    }
                    else {
                        callback.Invoke(null);
                    }
                }, 50);
            }

            /// <summary>
            /// Reports success without contacting Facebook, so removal only affects the local
            /// cache.
            /// </summary>
            protected override void RemoveImpl(ISocialFriend oldItem, Action<bool> callback) {
                callback.Invoke(true);
            }
        }

        // Cached data structures for messages
        public sealed class FB_CachedMessageList : CachedMessageList {
            public FB_CachedMessageList(Addon owner) : base(owner) { }
            
            /// <summary>
            /// Incoming Facebook requests become the message list; Int32.MaxValue is passed as the
            /// last argument, and a failed call yields null instead of an empty array.
            /// </summary>
            protected override void PopulateListImpl(Action<ISocialMessage[]> callback) {
                FacebookSocialAddon _owner = m_owner as FacebookSocialAddon;
                _owner.m_facebookManager.GetRequests(_owner, (success, requestList) => {
                    List<ISocialMessage> ret = new List<ISocialMessage>();
                    if (success) {
                        ret.AddRange(requestList.Select(m => m as ISocialMessage));
                    }
                    
                    callback.Invoke(success ? ret.ToArray() : null);
                }, Int32.MaxValue);
            }

            /// <summary>
            /// Deletes the single request identified by MessageID and forwards only the success
            /// flag; the error value is dropped.
            /// </summary>
            protected override void RemoveImpl(ISocialMessage oldItem, Action<bool> callback) {
                FacebookSocialAddon _owner = m_owner as FacebookSocialAddon;
                _owner.m_facebookManager.DeleteRequests(new string[] { oldItem.MessageID }, (success, error) => {
                    callback.Invoke(success);
                });
            }
        }

        /// <summary>
        /// PostScoreImpl casts incoming data to this type, so score data must come from
        /// BuildPostScoreData.
        /// </summary>
        public sealed class FB_PostScoreData : IPostScoreData {
            public long Score;
        }

        /// <summary>
        /// Searched linearly by GetMessageItemId and GetMessageItemName; when names or ids repeat,
        /// the first matching entry wins.
        /// </summary>
        public List<FacebookMessageItemCfg> MessageItems;
        /// <summary>
        /// Read by FB_CachedFriendList each time the list is populated, so changing it affects the
        /// next refresh.
        /// </summary>
        public bool RequestInvitableFriends = true;

        /// <summary>
        /// One instance per queued avatar; it carries the friend and the caller's callback until
        /// the download finishes.
        /// </summary>
        private class FacebookAvatarDownloader : IDownloadNotify {
            private ISocialFriend m_friend;
            private Action<ISocialFriend, Texture2D> m_callback;

            public FacebookAvatarDownloader(ISocialFriend friend, Action<ISocialFriend, Texture2D> callback) {
                m_friend = friend;
                m_callback = callback;
            }

            /// <summary>
            /// The friend's UserID serves as the download key.
            /// </summary>
            public string DownloadKey => m_friend.UserID;

            /// <summary>
            /// image stays null unless the handle reports Success with a result; either handle type
            /// can supply it. The avatar is stored even when null, and the cast assumes the friend
            /// is FacebookFriendData.
            /// </summary>
            public void DownloadReady(BaseDownloadHandle handle) {
                Texture2D image = null;
                if (handle != null && handle.State == DownloadState.Success && handle.HasResult) {
                    FacebookFriendAvatarDownloadHandle fbHandle = handle as FacebookFriendAvatarDownloadHandle;
                    if (fbHandle != null) {
                        image = fbHandle.Image;
                    } else {
                        Texture2DDownloadHandle tDHandle = handle as Texture2DDownloadHandle;
                        if (tDHandle != null) {
                            image = tDHandle.Image;
                        }
                    }
                }
                
                (m_friend as FacebookFriendData).SetAvatar(image);
                m_callback.Invoke(m_friend, image);
            }
        }

        #region SOCIAL ADDON

        /// <summary>
        /// Reads the current user's addon data stored under the Facebook token; the result is null
        /// when that data does not implement ISocialMe.
        /// </summary>
        public override ISocialMe GetMe => GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(FacebookBackendAddon.FACEBOOK_TOKEN) as ISocialMe;

        protected override void AwakeImpl() {
            m_loginAddon = GetComponent<FacebookLoginAddon>();

            // Only when not initialized on load does the addon subscribe to login and logout;
            // events carrying another platform name are ignored.
            if (!InitializeOnLoad) {
                m_loginAddon.OnLoginEvent.AddListener(data => {
                    if (data.PlatformName == FacebookBackendAddon.FACEBOOK_TOKEN) {
                        StartCoroutine(Initialize());
                    }
                });
                m_loginAddon.OnLogoutEvent.AddListener(data => {
                    if (data.PlatformName == FacebookBackendAddon.FACEBOOK_TOKEN) {
                        Deinitialize();
                    }
                });
            }
        }

        /// <summary>
        /// Waits for base initialization to finish before reading the backend's manager and
        /// creating a fresh avatar downloader.
        /// </summary>
        protected override IEnumerator InitializeImpl() {
            yield return StartCoroutine(base.InitializeImpl());

            m_facebookManager = (m_backend as FacebookBackendAddon).FacebookManager;

            m_avatarDownloader = new DownloadManager(this, DownloadCacheType.VOLATILE, 0.1f, 2, false);
        }

        /// <summary>
        /// Clears the manager reference before base teardown.
        /// </summary>
        protected override void DeinitializedImpl() {
            if (m_facebookManager != null) {
                m_facebookManager = null;
            }
            
            base.DeinitializedImpl();
        }

        /// <summary>
        /// Unity's LateUpdate drives the avatar downloader; the null check covers frames before the
        /// first initialization.
        /// </summary>
        private void LateUpdate() {
            if (m_avatarDownloader != null) {
                m_avatarDownloader.LateUpdate();
            }
        }
        #endregion
        
        #region Friends
        protected override CachedFriendList BuildCacheFriendList() {
            return new FB_CachedFriendList(this);
        }
        
        /// <summary>
        /// A cached avatar returns synchronously. Otherwise a friend with an AvatarURL is fetched
        /// as a plain texture from that URL, and one without is queued by UserID through the
        /// Facebook avatar handle, which receives the manager under the "facebookMgr" parameter
        /// key.
        /// </summary>
        protected override void PopulateFriendAvatarImpl(ISocialFriend friend, Action<ISocialFriend, Texture2D> callback) {
            FacebookFriendData fbFriend = friend as FacebookFriendData;
            
            if (fbFriend.Avatar != null) {
                callback.Invoke(friend, fbFriend.Avatar);
            } else {
                FacebookAvatarDownloader fbD = new FacebookAvatarDownloader(friend, callback);

                Dictionary<string, object> parameters = null;
                if (!String.IsNullOrEmpty(fbFriend.AvatarURL)) {
                    m_avatarDownloader.QueueDownload(fbFriend.AvatarURL, typeof(Texture2DDownloadHandle), parameters, fbD, null);
                } else {
                    parameters = new Dictionary<string, object>() {
                        { "facebookMgr", m_facebookManager }
                    };
                    m_avatarDownloader.QueueDownload(fbFriend.UserID, typeof(FacebookFriendAvatarDownloadHandle), parameters, fbD, null);
                }
            }
        }
        #endregion
        
        #region Invites
        /// <summary>
        /// Invites are not supported: no data is built, sending does nothing and the invite list is
        /// null.
        /// </summary>
        public override ISendInviteData BuildSendInviteData() {
            return null;
        }
        
        public override void RequestSendInvite(ISendInviteData data) {
        }
        
        public override ISocialInvite[] GetInvites() {
            return null;
        }
        #endregion
        
        #region Leaderboard
        public override IPostScoreData BuildPostScoreData() {
            return new FB_PostScoreData();
        }

        /// <summary>
        /// Subscribes the persistent handler that refreshes the user's stored score on every
        /// score-sent event, not only those started by PostScoreImpl.
        /// </summary>
        protected override void InitializeLeaderboard() {
            if (m_facebookManager != null) {
                m_facebookManager.OnScoreSentEvent += OnScoreSentEventHandler;
            }
        }
        
        /// <summary>
        /// Unsubscribes the persistent handler before base leaderboard teardown.
        /// </summary>
        protected override void DeinitializeLeaderboard() {
            if (m_facebookManager != null) {
                m_facebookManager.OnScoreSentEvent -= OnScoreSentEventHandler;
            }
            
            base.DeinitializeLeaderboard();
        }
        
        /// <summary>
        /// Registers a one-shot handler alongside the persistent one, so a successful send both
        /// updates user data and reaches the caller.
        /// </summary>
        protected override void PostScoreImpl(IPostScoreData data, Action<bool, long> callback) {
            // The local delegate shadows the method name and is declared before assignment so the
            // lambda can unsubscribe itself after the first event.
            Action<bool, long> OnScoreSentEventHandler = null;

            OnScoreSentEventHandler = (wasSentOk, score) => {
                callback.Invoke(wasSentOk, score);
                m_facebookManager.OnScoreSentEvent -= OnScoreSentEventHandler;
            };

            m_facebookManager.OnScoreSentEvent += OnScoreSentEventHandler;
            
            m_facebookManager.SetUserScoreWithPermission((data as FB_PostScoreData).Score);
        }
        
        /// <summary>
        /// On success, writes newScore into the FacebookAddonUserData from GetMe and raises the
        /// login addon's updated-user-data event with "Score" listed as changed; a missing user
        /// data object only logs a warning.
        /// </summary>
        private void OnScoreSentEventHandler(bool success, long newScore) {
            if (success) {
                FacebookAddonUserData userData = GetMe as FacebookAddonUserData;

                if (userData != null) {
                    userData.Score = newScore;

                    OnUpdatedUserData onUpdatedUserData = new OnUpdatedUserData(this) { UserData = userData };
                    onUpdatedUserData.ChangedProperties.Add("Score");
                    m_loginAddon.OnUpdatedUserDataEvent.Invoke(onUpdatedUserData);
                } else {
                    Logger.LogWarning("<color=yellow>[FacebookLoginAddon] OnScoreSentEventHandler</color>: No User data on callback");
                }
            } else {
                Logger.LogError("[FacebookLoginAddon] - OnScoreSentEventHandler: failed FB request!");
            }
        }
        #endregion

        #region Messages

        /// <summary>
        /// Returns String.Empty when no configured item has that name.
        /// </summary>
        public string GetMessageItemId(string itemName) {
            FacebookMessageItemCfg item = MessageItems.FirstOrDefault (i => i.Name.Equals(itemName));
            return item == null ? String.Empty : item.Id;
        }
        
        /// <summary>
        /// Returns String.Empty when no configured item has that id.
        /// </summary>
        public string GetMessageItemName(string itemId) {
            FacebookMessageItemCfg item = MessageItems.FirstOrDefault (i => i.Id.Equals(itemId));
            return item == null ? String.Empty : item.Name;
        }
        
        protected override CachedMessageList BuildCacheMessageList() {
            return new FB_CachedMessageList(this);
        }
        
        public override ISendMessageData BuildSendMessageData() {
            return new FacebookSendMessageData();
        }
        
        /// <summary>
        /// Returns SendObjectOP's immediate result; the callback later receives only the success
        /// flag, and an empty string is passed as the final argument.
        /// </summary>
        protected override bool RequestSendMessageImpl(ISendMessageData data, Action<bool> callback) {
            FacebookSendMessageData fbMessageData = data as FacebookSendMessageData;

            return m_facebookManager.SendObjectOP(fbMessageData.Title, fbMessageData.Message, fbMessageData.ActionType,
                fbMessageData.ItemID, fbMessageData.SendToList, (success, error) => {
                    callback.Invoke(success);
                }, string.Empty);
        }
        #endregion
        
        #region Wall
        
        /// <summary>
        /// Wall posts and stories are not supported: builders return null and requests do nothing.
        /// </summary>
        public override IPostToWallData BuildPostToWallData() {
            return null;
        }
        
        public override void RequestPostToWall(IPostToWallData data) {
        }
        
        public override IPostStoryData BuildPostStoryData() {
            return null;
        }
        
        public override void RequestPostStory(IPostStoryData data) {
        }

        #endregion
    }
}
