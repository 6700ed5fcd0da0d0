/*
 * A list of items an addon fetches from its platform (friends, messages): RequestPopulateList
 * asks the platform for the items and adds those not yet held, RequestRemove asks it to delete
 * one, and each change is reported through the events.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace ElmeNex.Core.Addons.Utils
{
    public abstract class CacheList<T> where T : class
    {
        #region Events
        public class OnPopulateListData : Addon.OnData
        {
            public T[] Items;

            public OnPopulateListData(Addon owner) : base(owner) { }
        }

        public class OnDeletedItemData : Addon.OnData
        {
            public T Item;

            public OnDeletedItemData(Addon owner) : base(owner) { }
        }

        public class OnCleanListData : Addon.OnData
        {
            public OnCleanListData(Addon owner) : base(owner) { }
        }

        [Serializable]
        public class PopulateListEvent : UnityEvent<OnPopulateListData> { }

        [Serializable]
        public class DeletedItemEvent : UnityEvent<OnDeletedItemData> { }

        [Serializable]
        public class CleanListEvent : UnityEvent<OnCleanListData> { }

        public PopulateListEvent OnPopulateListEvent = new PopulateListEvent();
        public DeletedItemEvent OnDeletedItemEvent = new DeletedItemEvent();
        public CleanListEvent OnCleanListEvent = new CleanListEvent();
        #endregion

        /// <summary>
        /// m_owner is passed into every event payload, so listeners see the owning addon's name as
        /// PlatformName.
        /// </summary>
        protected Addon m_owner;

        private readonly List<T> m_items = new List<T>();
        /// <summary>
        /// This flag is set when a request starts and cleared only when PopulateListImpl invokes
        /// its callback.
        /// </summary>
        private bool m_populating;

        protected CacheList(Addon owner)
        {
            m_owner = owner;
        }

        public T[] GetItems
        {
            // Each read builds a new array, so callers can't change the cached list through it.
            get { return m_items.ToArray(); }
        }

        public bool Contains(T item)
        {
            // Matching uses the subclass's IsDuplicatedImpl with the candidate first, not
            // reference equality.
            return m_items.Exists(old => IsDuplicatedImpl(item, old));
        }

        /// <summary>
        /// False while a request is still running.
        /// </summary>
        public bool RequestPopulateList(bool clean)
        {
            if (m_populating)
            {
                return false;
            }

            m_populating = true;
            // With clean set, OnCleanListEvent fires right away, before the platform answers.
            // Listeners see an empty list first.
            if (clean)
            {
                Clear();
            }

            // The flag is cleared before the event fires, so a listener may request again.
            // Contains also sees items added earlier in the same batch. For example, held [A] and
            // returned [A, B, B] give [A, B].
            PopulateListImpl(items =>
            {
                m_populating = false;
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        if (!Contains(item))
                        {
                            m_items.Add(item);
                        }
                    }
                }
                // The event carries the whole cached list, not just the new items. It fires even
                // when the platform returned null or nothing was added.
                OnPopulateListEvent.Invoke(new OnPopulateListData(m_owner) { Items = GetItems });
            });
            return true;
        }

        public bool RequestRemove(T item)
        {
            // An item that isn't held is refused without contacting the platform.
            if (!Contains(item))
            {
                return false;
            }

            RemoveImpl(item, removed =>
            {
                if (removed)
                {
                    // On success every held item matching the removed one is dropped. On failure
                    // the list and the events are left untouched.
                    m_items.RemoveAll(old => IsDuplicatedImpl(item, old));
                    OnDeletedItemEvent.Invoke(new OnDeletedItemData(m_owner) { Item = item });
                }
            });
            // True only means the request was sent. Whether the item was actually removed arrives
            // later, through OnDeletedItemEvent.
            return true;
        }

        public void Clear()
        {
            // The event fires even when the list was already empty.
            m_items.Clear();
            OnCleanListEvent.Invoke(new OnCleanListData(m_owner));
        }

        protected abstract void PopulateListImpl(Action<T[]> callback);

        protected abstract void RemoveImpl(T item, Action<bool> callback);

        /// <summary>
        /// newItem is the incoming or requested item, and oldItem is one already in the cache.
        /// </summary>
        protected abstract bool IsDuplicatedImpl(T newItem, T oldItem);
    }
}
