/*
 * A saved list: a DataContainer whose items are kept in one child List<T>, usable as a list. It
 * is also a non-generic IList, so JSON mappers can fill it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Data.Collections
{
    /// <summary>
    /// Every member forwards to Items, so order, indexing and exceptions are those of
    /// List&lt;T&gt;. The IList members take object arguments and rely on List&lt;T&gt;'s own type
    /// checks.
    /// </summary>
    public abstract class DataContainerList<T> : DataContainer, IList<T>, IList
    {
        [Child("Items")]
        protected List<T> Items;

        protected DataContainerList()
        {
        }

        /// <summary>
        /// Items must already hold a list when the body runs; the collection is appended in
        /// enumeration order.
        /// </summary>
        protected DataContainerList(IEnumerable<T> collection)
        {
            Items.AddRange(collection);
        }

        protected DataContainerList(int capacity)
        {
            // Sets capacity only, so Count stays 0. A capacity below the current count throws
            // ArgumentOutOfRangeException.
            Items.Capacity = capacity;
        }

        public T this[int index]
        {
            get { return Items[index]; }
            set { Items[index] = value; }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// A copy of the items as a plain list.
        /// </summary>
        public List<T> ToList
        {
            // Each read makes a new shallow copy, so changes to the returned list do not reach
            // Items.
            get { return new List<T>(Items); }
        }

        public void Add(T item) { Items.Add(item); }
        public void Clear() { Items.Clear(); }
        public bool Contains(T item) { return Items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { Items.CopyTo(array, arrayIndex); }
        public int IndexOf(T item) { return Items.IndexOf(item); }
        public void Insert(int index, T item) { Items.Insert(index, item); }
        public bool Remove(T item) { return Items.Remove(item); }
        public void RemoveAt(int index) { Items.RemoveAt(index); }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        #region IList
        object IList.this[int index]
        {
            get { return Items[index]; }
            // The cast throws InvalidCastException for an object that is not a T.
            set { Items[index] = (T)value; }
        }

        bool IList.IsFixedSize { get { return false; } }
        /// <summary>
        /// Reports false because the list takes no lock of its own.
        /// </summary>
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return ((ICollection)Items).SyncRoot; } }
        /// <summary>
        /// List&lt;T&gt;'s IList.Add returns the new item's index and throws ArgumentException for
        /// a value of the wrong type.
        /// </summary>
        int IList.Add(object value) { return ((IList)Items).Add(value); }
        bool IList.Contains(object value) { return ((IList)Items).Contains(value); }
        int IList.IndexOf(object value) { return ((IList)Items).IndexOf(value); }
        void IList.Insert(int index, object value) { ((IList)Items).Insert(index, value); }
        void IList.Remove(object value) { ((IList)Items).Remove(value); }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        #endregion
    }
}
