/*
 * Defines the shared social-network base: the addon initializer binds a backend, then builds the
 * cached friend and message lists and forwards their populate, delete and clean events to its own
 * public events. Avatar, score-post and message-send requests are checked here and handed to
 * abstract methods that concrete networks supply. Avatar fetches and score posts run as coroutines
 * that wait one frame, so their results always arrive later through callbacks or events, never
 * during the request call. Teardown runs in the reverse order of setup, and the friend and message
 * lists are only usable between the two.
 */
using ElmeNex.Core.Addons;
using ElmeNex.Core.Debug;
using ElmeNex.Core.Utils.CustomYields;
using ElmeNex.Social.Addons.Interfaces;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Addons.Interfaces.Invite;
using ElmeNex.Social.Addons.Interfaces.Leaderboard;
using ElmeNex.Social.Addons.Interfaces.Message;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using ElmeNex.Social.Addons.Interfaces.Wall;
using ElmeNex.Social.Addons.Interfaces.Me;
using System;
using ElmeNex.Core.Addons.Utils;
using ElmeNex.Core.Addons.Interfaces;
using Logger = ElmeNex.Core.Debug.Logger;

namespace ElmeNex.Social.Addons
{
    public abstract class SocialAddon : Addon,
                                        ISocialAddon
    {
        #region Abstract
        protected IBackendAddon m_backend = null;
        public abstract ISocialMe GetMe { get; }
        #endregion Abstract

        #region Constructor
        protected SocialAddon() { }
        #endregion Constructor

        #region IAddon
        /// <summary>
        /// Fixed ring value reported to the addon framework; the number is used as it stands.
        /// </summary>
        public override int Ring { get { return 2; } }
        /// <summary>
        /// Strips every "SocialAddon" from the runtime type name, so a subclass named
        /// "FooSocialAddon" reports "Foo".
        /// </summary>
        public override string AddonName { get { return GetType().Name.Replace("SocialAddon", string.Empty); } }
        #endregion IAddon

        #region Addon
        /// <summary>
        /// Runs as a coroutine and waits one frame before doing any work.
        /// </summary>
        protected override IEnumerator InitializeImpl()
        {
            yield return null;

            m_backend = GetBackEndAddon();
            // The addon's readiness copies the backend's state at this moment, so every request
            // guarded by IsInitialized depends on the backend having been ready first.
            IsInitialized = m_backend.IsInitialized;

            // The lists are built even when IsInitialized came out false, so GetFriends and
            // GetMessages return data from the lists rather than failing on a null list.
            InitializeFriend();
            InitializeMessage();
            InitializeInvite();
            InitializeLeaderboard();
            InitializeWall();
        }
        /// <summary>
        /// Tears the features down in the reverse order of InitializeImpl, then releases the
        /// backend reference.
        /// </summary>
        protected override void DeinitializedImpl()
        {
            DeinitializeWall();
            DeinitializeLeaderboard();
            DeinitializeInvite();
            DeinitializeMessage();
            DeinitializeFriend();

            m_backend = null;
        }
        #endregion Addon

        #region Friend
        /// <summary>
        /// Friend cache that reports two entries as duplicates when their UserID values are equal,
        /// whatever their other fields hold.
        /// </summary>
        public abstract class CachedFriendList : CacheList<ISocialFriend>
        {
            public CachedFriendList(Addon owner) : base(owner) { }

            protected override bool IsDuplicatedImpl(ISocialFriend newItem, ISocialFriend oldItem)
            {
                return newItem.UserID.Equals(oldItem.UserID);
            }
        }
        [Serializable]
        public class PopulateFriendListEvent : CacheList<ISocialFriend>.PopulateListEvent
        {
        }
        [Serializable]
        public class DeletedFriendItemEvent : CacheList<ISocialFriend>.DeletedItemEvent
        {
        }
        [Serializable]
        public class CleanFriendListEvent : CacheList<ISocialFriend>.CleanListEvent
        {
        }

        /// <summary>
        /// Reads m_friends without a null check, so it needs InitializeFriend to have built the
        /// list.
        /// </summary>
        public ISocialFriend[] GetFriends { get { return m_friends.GetItems; } }

        public PopulateFriendListEvent OnPopulateFriendListEvent = new PopulateFriendListEvent();
        public DeletedFriendItemEvent OnDeletedFriendItemEvent = new DeletedFriendItemEvent();
        public CleanFriendListEvent OnCleanFriendListEvent = new CleanFriendListEvent();

        private CachedFriendList m_friends = null;

        /// <summary>
        /// Linear scan in list order that returns the first friend whose UserID equals userID, or
        /// null when none matches.
        /// </summary>
        public ISocialFriend FindFriendById(string userID)
        {
            foreach (var item in m_friends.GetItems)
            {
                if (item.UserID.Equals(userID))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// With partialMatch, the first friend whose Name contains userName wins, so "Ann" matches
        /// "Joanne"; otherwise only an exact Name match is returned. Returns null when nothing
        /// matches.
        /// </summary>
        public ISocialFriend FriendFriendByName(string userName, bool partialMatch = false)
        {
            foreach (var item in m_friends.GetItems)
            {
                if (partialMatch)
                {
                    if (item.Name.Contains(userName))
                    {
                        return item;
                    }
                }
                else
                {
                    if (item.Name.Equals(userName))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Passes straight to the cache list, which decides the result and raises the populate or
        /// clean events that are forwarded below.
        /// </summary>
        public bool RequestPopulateFriendList(bool clean)
        {
            return m_friends.RequestPopulateList(clean);
        }
        /// <summary>
        /// A true result only means the fetch coroutine started; the avatar arrives later through
        /// callback. A false result means the addon is not initialized, callback is null, or friend
        /// is not in the cached list.
        /// </summary>
        public bool RequestFriendAvatar(ISocialFriend friend, Action<ISocialFriend, Texture2D> callback)
        {
            #region sanity_checks

            if (!IsInitialized)
            {
                Logger.LogError("<color=red>[SocialAddon] - RequestPopulateFriendList: Addon is not initialized");
                return false;
            }

            if (callback == null)
            {
                Logger.LogError("<color=red>[SocialAddon] - RequestFriendAvatar</color>: You must provide a callback");
                return false;
            }

            if (!m_friends.Contains(friend))
            {
                Logger.LogWarning("<color=yellow>[SocialAddon] - RequestFriendAvatar</color>: The requested friend is not valid");
                return false;
            }

            #endregion sanity_checks

            StartCoroutine(PopulateFriendAvatar(friend, callback));
            return true;
        }

        protected abstract CachedFriendList BuildCacheFriendList();
        /// <summary>
        /// When the subclass returns null, the error is logged and m_friends stays null, so every
        /// friend call that reads the list fails until the list is rebuilt.
        /// </summary>
        protected virtual void InitializeFriend()
        {
            m_friends = BuildCacheFriendList();
            if (m_friends != null)
            {
                m_friends.OnPopulateListEvent.AddListener(OnPopulateListDataEventHandler);
                m_friends.OnDeletedItemEvent.AddListener(OnDeletedFriendItemEventHandler);
                m_friends.OnCleanListEvent.AddListener(OnCleanFriendListEventHandler);
            }
            else
            {
                Logger.LogError("<color=red>[SocialAddon] - InitializeFriend</color>: Unable to initialize Friend List");
            }
        }
        /// <summary>
        /// Listeners are detached before Clear, so clearing the list does not reach
        /// OnCleanFriendListEvent subscribers.
        /// </summary>
        protected virtual void DeinitializeFriend()
        {
            if (m_friends != null)
            {
                m_friends.OnCleanListEvent.RemoveListener(OnCleanFriendListEventHandler);
                m_friends.OnDeletedItemEvent.RemoveListener(OnDeletedFriendItemEventHandler);
                m_friends.OnPopulateListEvent.RemoveListener(OnPopulateListDataEventHandler);

                m_friends.Clear();
                m_friends = null;
            }
        }
        private void OnPopulateListDataEventHandler(CacheList<ISocialFriend>.OnPopulateListData data)
        {
            OnPopulateFriendListEvent.Invoke(data);
        }
        private void OnDeletedFriendItemEventHandler(CacheList<ISocialFriend>.OnDeletedItemData data)
        {
            OnDeletedFriendItemEvent.Invoke(data);
        }
        private void OnCleanFriendListEventHandler(CacheList<ISocialFriend>.OnCleanListData data)
        {
            OnCleanFriendListEvent.Invoke(data);
        }

        /// <summary>
        /// Waits one frame so the concrete implementation always runs outside the caller's stack.
        /// </summary>
        private IEnumerator PopulateFriendAvatar(ISocialFriend friend, Action<ISocialFriend, Texture2D> callback)
        {
            yield return null;
            PopulateFriendAvatarImpl(friend, callback);
        }

        protected abstract void PopulateFriendAvatarImpl(ISocialFriend friend, Action<ISocialFriend, Texture2D> callback);
        #endregion Friend

        #region Invite
        [Serializable]
        public class SendInviteEvent : UnityEvent<SendInviteData> { }
        /// <summary>
        /// Payload for OnSendInviteEvent that carries the invite request it refers to.
        /// </summary>
        public class SendInviteData : OnData
        {
            public ISendInviteData Message;

            public SendInviteData(Addon owner) : base(owner) { }
        }

        public SendInviteEvent OnSendInviteEvent = new SendInviteEvent();
        public abstract ISendInviteData BuildSendInviteData();
        public abstract void RequestSendInvite(ISendInviteData data);
        public abstract ISocialInvite[] GetInvites();

        protected virtual void InitializeInvite() { }
        protected virtual void DeinitializeInvite() { }
        #endregion Invite

        #region Leaderboard
        /// <summary>
        /// Result of a score post: whether it went through, and the score the implementation
        /// reported back.
        /// </summary>
        public class OnPostScoreData : OnData
        {
            public bool WasSentOk;
            public long Score;
            public OnPostScoreData(Addon owner) : base(owner) { }
        }

        [Serializable]
        public class PostScoreEvent : UnityEvent<OnPostScoreData> { }

        public PostScoreEvent OnPostScoreEvent = new PostScoreEvent();

        /// <summary>
        /// While set, RequestPostScore refuses new posts; only the PostScore callback clears it.
        /// </summary>
        private bool m_postScoreInProgress = false;

        /// <summary>
        /// Returns false without queuing anything when the addon is not initialized or the flag is
        /// set; true only means the post coroutine started.
        /// </summary>
        public bool RequestPostScore(IPostScoreData data)
        {
            #region sanity_checks
            if (!IsInitialized)
            {
                Logger.LogError("<color=red>[SocialAddon] - RequestPostScore: Addon is not initialized");
                return false;
            }
            if (m_postScoreInProgress)
            {
                return false;
            }
            #endregion sanity_checks

            m_postScoreInProgress = true;
            StartCoroutine(PostScore(data));
            return true;
        }

        public abstract IPostScoreData BuildPostScoreData();

        protected virtual void InitializeLeaderboard() { }
        protected virtual void DeinitializeLeaderboard() { }

        private IEnumerator PostScore(IPostScoreData data)
        {
            yield return null;
            // The callback clears the flag before raising the event, so a listener can call
            // RequestPostScore again right away.
            PostScoreImpl(data, (bool wasSentOk, long score) =>
            {
                m_postScoreInProgress = false;
                OnPostScoreEvent.Invoke(new OnPostScoreData(this)
                {
                    WasSentOk = wasSentOk,
                    Score = score
                });
            });
        }

        protected abstract void PostScoreImpl(IPostScoreData data, Action<bool, long> callback);
        #endregion Leaderboard

        #region Message
        /// <summary>
        /// Message cache that reports two entries as duplicates when their MessageID values are
        /// equal.
        /// </summary>
        public abstract class CachedMessageList : CacheList<ISocialMessage>
        {
            public CachedMessageList(Addon owner) : base(owner) { }

            protected override bool IsDuplicatedImpl(ISocialMessage newItem, ISocialMessage oldItem)
            {
                return newItem.MessageID.Equals(oldItem.MessageID);
            }
        }
        [Serializable]
        public class PopulateMessageListEvent : CacheList<ISocialMessage>.PopulateListEvent
        {
        }
        [Serializable]
        public class DeletedMessageItemEvent : CacheList<ISocialMessage>.DeletedItemEvent
        {
        }
        [Serializable]
        public class CleanMessageListEvent : CacheList<ISocialMessage>.CleanListEvent
        {
        }

        /// <summary>
        /// Reads m_messages without a null check, so it needs InitializeMessage to have built the
        /// list.
        /// </summary>
        public ISocialMessage[] GetMessages { get { return m_messages.GetItems; } }

        public PopulateMessageListEvent OnPopulateMessageListEvent = new PopulateMessageListEvent();
        public DeletedMessageItemEvent OnDeletedMessageItemEvent = new DeletedMessageItemEvent();
        public CleanMessageListEvent OnCleanMessageListEvent = new CleanMessageListEvent();

        private CachedMessageList m_messages = null;

        /// <summary>
        /// Passes straight to the message cache list; the result and the forwarded events come from
        /// that list.
        /// </summary>
        public bool RequestPopulateMessageList(bool clean)
        {
            return m_messages.RequestPopulateList(clean);
        }
        /// <summary>
        /// Removal goes through the cache list, which reports deleted items on
        /// OnDeletedMessageItemEvent via the handler below.
        /// </summary>
        public bool RequestRemoveMessage(ISocialMessage msg)
        {
            return m_messages.RequestRemove(msg);
        }

        [Serializable]
        public class SendMessageEvent : UnityEvent<SendMessageData> { }
        /// <summary>
        /// Payload for OnSendMessageEvent that pairs the original request with whether sending
        /// succeeded.
        /// </summary>
        public class SendMessageData : OnData
        {
            public ISendMessageData Message;
            public bool Success;

            public SendMessageData(Addon owner) : base(owner) { }
        }
        public SendMessageEvent OnSendMessageEvent = new SendMessageEvent();

        /// <summary>
        /// Data rejected by IsValid is logged and never reaches the implementation, and no event is
        /// raised for it.
        /// </summary>
        public bool RequestSendMessage(ISendMessageData data)
        {
            if (!data.IsValid())
            {
                Logger.LogError("<color=red>[SocialAddon] - RequestSendMessage</color: Invalid send message data!");
                return false;
            }

            // Returns the implementation's own answer at once; the outcome comes later on
            // OnSendMessageEvent, paired with the same data object.
            return RequestSendMessageImpl(data, (bool success) =>
            {
                OnSendMessageEvent.Invoke(new SendMessageData(this)
                {
                    Message = data,
                    Success = success,
                });
            });
        }

        public abstract ISendMessageData BuildSendMessageData();

        protected abstract CachedMessageList BuildCacheMessageList();
        /// <summary>
        /// When the subclass returns null, the error is logged and m_messages stays null.
        /// </summary>
        protected virtual void InitializeMessage()
        {
            m_messages = BuildCacheMessageList();
            if (m_messages != null)
            {
                m_messages.OnPopulateListEvent.AddListener(OnPopulateMessageListEventHandler);
                m_messages.OnDeletedItemEvent.AddListener(OnDeletedMessageEventHandler);
                m_messages.OnCleanListEvent.AddListener(OnCleanMessageListEventHandler);
            }
            else
            {
                Logger.LogError("<color=red>[SocialAddon] - InitializeMessage</color>: Unable to initialize Message List");
            }
        }
        /// <summary>
        /// Detaches listeners before Clear, so clearing does not reach OnCleanMessageListEvent
        /// subscribers; it does nothing when m_messages is null.
        /// </summary>
        protected virtual void DeinitializeMessage()
        {
            if (m_messages == null)
            {
                return;
            }
            m_messages.OnCleanListEvent.RemoveListener(OnCleanMessageListEventHandler);
            m_messages.OnDeletedItemEvent.RemoveListener(OnDeletedMessageEventHandler);
            m_messages.OnPopulateListEvent.RemoveListener(OnPopulateMessageListEventHandler);

            m_messages.Clear();
            m_messages = null;
        }
        private void OnPopulateMessageListEventHandler(CacheList<ISocialMessage>.OnPopulateListData data)
        {
            OnPopulateMessageListEvent.Invoke(data);
        }
        private void OnDeletedMessageEventHandler(CacheList<ISocialMessage>.OnDeletedItemData data)
        {
            OnDeletedMessageItemEvent.Invoke(data);
        }
        private void OnCleanMessageListEventHandler(CacheList<ISocialMessage>.OnCleanListData data)
        {
            OnCleanMessageListEvent.Invoke(data);
        }

        protected abstract bool RequestSendMessageImpl(ISendMessageData data, Action<bool> callback);
        #endregion Message

        #region Wall
        /// <summary>
        /// Payload for OnPostToWallEvent that carries the wall post it refers to.
        /// </summary>
        public class PostToWallData : OnData
        {
            public IPostToWallData Post;

            public PostToWallData(Addon owner) : base(owner) { }
        }
        [Serializable]
        public class PostToWallEvent : UnityEvent<PostToWallData> { }

        public PostToWallEvent OnPostToWallEvent = new PostToWallEvent();
        protected void InitializeWall()
        {

        }
        protected void DeinitializeWall()
        {

        }
        public abstract IPostToWallData BuildPostToWallData();
        public abstract void RequestPostToWall(IPostToWallData data);
        public abstract IPostStoryData BuildPostStoryData();
        public abstract void RequestPostStory(IPostStoryData data);
        #endregion Wall
    }
}
