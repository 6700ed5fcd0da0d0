/*
 * A saved dictionary: a DataContainer whose pairs are kept in one child Dictionary<TKey, TValue>,
 * usable as a dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;

namespace ElmeNex.Core.Data.Collections
{
    /// <summary>
    /// Every member forwards to Items, so this behaves exactly like Dictionary&lt;TKey, TValue&gt;,
    /// including its exceptions for a missing or duplicate key.
    /// </summary>
    public abstract class DataContainerDictionary<TKey, TValue> : DataContainer, IDictionary<TKey, TValue>
    {
        [Child("Items")]
        protected Dictionary<TKey, TValue> Items;

        protected DataContainerDictionary()
        {
        }

        /// <summary>
        /// The body only adds to Items, so Items must already hold a dictionary when it runs. A
        /// duplicate key in the source makes Add throw ArgumentException.
        /// </summary>
        protected DataContainerDictionary(IDictionary<TKey, TValue> dictionary)
        {
            foreach (KeyValuePair<TKey, TValue> pair in dictionary)
            {
                Items.Add(pair.Key, pair.Value);
            }
        }

        protected DataContainerDictionary(int capacity)
        {
            // Only reserves room; Count stays 0.
            Items.EnsureCapacity(capacity);
        }

        public TValue this[TKey key]
        {
            get { return Items[key]; }
            set { Items[key] = value; }
        }

        /// <summary>
        /// These are live views of Items and change as pairs are added or removed.
        /// </summary>
        public ICollection<TKey> Keys { get { return Items.Keys; } }
        public ICollection<TValue> Values { get { return Items.Values; } }
        public int Count { get { return Items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(TKey key, TValue value) { Items.Add(key, value); }
        public bool ContainsKey(TKey key) { return Items.ContainsKey(key); }
        public bool Remove(TKey key) { return Items.Remove(key); }
        public bool TryGetValue(TKey key, out TValue value) { return Items.TryGetValue(key, out value); }
        public void Clear() { Items.Clear(); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// Dictionary implements these ICollection members explicitly, which is why the casts are
        /// needed. Contains and Remove of a pair compare the value as well as the key, so Remove
        /// does nothing when the key is present with a different value.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { ((ICollection<KeyValuePair<TKey, TValue>>)Items).Add(item); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)Items).Contains(item); }
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { ((ICollection<KeyValuePair<TKey, TValue>>)Items).CopyTo(array, arrayIndex); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)Items).Remove(item); }
    }
}
