/*
 * Relays social addon events through a scene component's own events, so scene objects can listen
 * without finding the addons. In Awake it takes every ISocialAddon registered with the GameApp
 * singleton that is a SocialAddon and attaches one forwarding handler per event. Each handler
 * invokes the matching public field with the same data. OnDestroy detaches the same handlers in
 * reverse order. Addons added after Awake are never connected, and neither is any addon when the
 * singleton is not valid at Awake.
 */
using UnityEngine;
using UnityEngine.Events;

using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using ElmeNex.Core.Addons.Utils;

using ElmeNex.Social.Addons.Interfaces;
using ElmeNex.Social.Addons.Interfaces.Friend;
using ElmeNex.Social.Addons.Interfaces.Message;

namespace ElmeNex.Social.Addons.Tools
{
    /// <summary>
    /// Each public field below mirrors the SocialAddon event of the same name and is raised only by
    /// the handler attached to that event.
    /// </summary>
    public sealed class SocialAddonProxy : MonoBehaviour
    {
        /// <summary>
        /// Friend-list events carry CacheList data for ISocialFriend: a populated list, a single
        /// deleted item, or a cleared list.
        /// </summary>
        public SocialAddon.PopulateFriendListEvent OnPopulateFriendListEvent;
        public SocialAddon.DeletedFriendItemEvent OnDeletedFriendItemEvent;
        public SocialAddon.CleanFriendListEvent OnCleanFriendListEvent;

        public SocialAddon.PostScoreEvent OnPostScoreEvent;

        /// <summary>
        /// Message-list events mirror the friend-list ones, with ISocialMessage as the item type.
        /// </summary>
        public SocialAddon.PopulateMessageListEvent OnPopulateMessageListEvent;
        public SocialAddon.DeletedMessageItemEvent OnDeletedMessageItemEvent;
        public SocialAddon.CleanMessageListEvent OnCleanMessageListEvent;

        public SocialAddon.SendMessageEvent OnSendMessageEvent;

        /// <summary>
        /// The send-message, wall-post and invite events use payload types nested in SocialAddon
        /// rather than CacheList data.
        /// </summary>
        public SocialAddon.PostToWallEvent OnPostToWallEvent;
        public SocialAddon.SendInviteEvent OnSendInviteEvent;

        private void Awake()
        {
            // Without a valid GameApp there are no addons to reach, so the proxy stays unconnected
            // and its events never fire.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                GameApp gameApp = Singleton<GameApp>.Instance;

                foreach (ISocialAddon addon in gameApp.GetAddons<ISocialAddon>())
                {
                    // Only a concrete SocialAddon exposes these events; other ISocialAddon
                    // implementations are skipped.
                    SocialAddon socialAddon = addon as SocialAddon;
                    if (socialAddon != null)
                    {
                        socialAddon.OnPopulateFriendListEvent.AddListener(OnPopulateFriendListEventHandler);
                        socialAddon.OnDeletedFriendItemEvent.AddListener(OnDeletedFriendItemEventHandler);
                        socialAddon.OnCleanFriendListEvent.AddListener(OnCleanFriendListEventHandler);
                        socialAddon.OnPostScoreEvent.AddListener(OnPostScoreEventHandler);
                        socialAddon.OnPopulateMessageListEvent.AddListener(OnPopulateMessageListEventHandler);
                        socialAddon.OnDeletedMessageItemEvent.AddListener(OnDeletedMessageItemEventHandler);
                        socialAddon.OnCleanMessageListEvent.AddListener(OnCleanMessageListEventHandler);
                        socialAddon.OnSendMessageEvent.AddListener(OnSendMessageEventHandler);
                        socialAddon.OnPostToWallEvent.AddListener(OnPostToWallEventHandler);
                        socialAddon.OnSendInviteEvent.AddListener(OnSendInviteEventHandler);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Removing the handlers stops the addons from calling into this destroyed component;
            // if the singleton is already gone, nothing is removed.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                GameApp gameApp = Singleton<GameApp>.Instance;

                foreach (ISocialAddon addon in gameApp.GetAddons<ISocialAddon>())
                {
                    SocialAddon socialAddon = addon as SocialAddon;
                    if (socialAddon != null)
                    {
                        // The order is the reverse of Awake; each RemoveListener must name the
                        // same method that was added, or that handler stays attached.
                        socialAddon.OnSendInviteEvent.RemoveListener(OnSendInviteEventHandler);
                        socialAddon.OnPostToWallEvent.RemoveListener(OnPostToWallEventHandler);
                        socialAddon.OnSendMessageEvent.RemoveListener(OnSendMessageEventHandler);
                        socialAddon.OnCleanMessageListEvent.RemoveListener(OnCleanMessageListEventHandler);
                        socialAddon.OnDeletedMessageItemEvent.RemoveListener(OnDeletedMessageItemEventHandler);
                        socialAddon.OnPopulateMessageListEvent.RemoveListener(OnPopulateMessageListEventHandler);
                        socialAddon.OnPostScoreEvent.RemoveListener(OnPostScoreEventHandler);
                        socialAddon.OnCleanFriendListEvent.RemoveListener(OnCleanFriendListEventHandler);
                        socialAddon.OnDeletedFriendItemEvent.RemoveListener(OnDeletedFriendItemEventHandler);
                        socialAddon.OnPopulateFriendListEvent.RemoveListener(OnPopulateFriendListEventHandler);
                    }
                }
            }
        }

        /// <summary>
        /// Each handler passes the addon's data unchanged to the matching public event.
        /// </summary>
        private void OnPopulateFriendListEventHandler(CacheList<ISocialFriend>.OnPopulateListData data)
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

        private void OnPostScoreEventHandler(SocialAddon.OnPostScoreData data)
        {
            OnPostScoreEvent.Invoke(data);
        }

        private void OnPopulateMessageListEventHandler(CacheList<ISocialMessage>.OnPopulateListData data)
        {
            OnPopulateMessageListEvent.Invoke(data);
        }

        private void OnDeletedMessageItemEventHandler(CacheList<ISocialMessage>.OnDeletedItemData data)
        {
            OnDeletedMessageItemEvent.Invoke(data);
        }

        private void OnCleanMessageListEventHandler(CacheList<ISocialMessage>.OnCleanListData data)
        {
            OnCleanMessageListEvent.Invoke(data);
        }

        private void OnSendMessageEventHandler(SocialAddon.SendMessageData data)
        {
            OnSendMessageEvent.Invoke(data);
        }

        private void OnPostToWallEventHandler(SocialAddon.PostToWallData data)
        {
            OnPostToWallEvent.Invoke(data);
        }

        /// <summary>
        /// Invite events reach listeners only through this handler, so only between Awake and
        /// OnDestroy.
        /// </summary>
        private void OnSendInviteEventHandler(SocialAddon.SendInviteData data)
        {
            OnSendInviteEvent.Invoke(data);
        }
    }
}
