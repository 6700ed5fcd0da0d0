/*
 * A Guid written as 22 URL-safe Base64 characters, used as a user id in saves.
 */
using System;

namespace ElmeNex.Core.Utils
{
    [Serializable]
    public struct ShortGuid
    {
        private readonly Guid m_guid;
        private readonly string m_value;

        /// <summary>
        /// The 16 Guid bytes give 24 Base64 characters, the last two always "=" padding. These are
        /// cut off, and '/' and '+' are swapped for '_' and '-' so the text is URL-safe.
        /// </summary>
        public ShortGuid(Guid guid)
        {
            m_guid = guid;
            m_value = Convert.ToBase64String(guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        /// <summary>
        /// Reverses that: restores '/' and '+', puts back the "==" padding and decodes. A null or
        /// empty value gives Guid.Empty.
        /// </summary>
        public ShortGuid(string value)
            : this(string.IsNullOrEmpty(value) ? Guid.Empty : new Guid(Convert.FromBase64String(value.Replace("_", "/").Replace("-", "+") + "==")))
        {
        }

        public static ShortGuid NewGuid()
        {
            return new ShortGuid(Guid.NewGuid());
        }

        public override string ToString()
        {
            // A default ShortGuid has no stored text, so it prints as Guid.Empty would.
            return m_value ?? new ShortGuid(Guid.Empty).m_value;
        }

        public override bool Equals(object obj)
        {
            // Only the Guid is compared, since the text is derived from it; GetHashCode uses the
            // same Guid, which keeps the two consistent.
            return obj is ShortGuid && ((ShortGuid)obj).m_guid == m_guid;
        }

        public override int GetHashCode()
        {
            return m_guid.GetHashCode();
        }

        public static bool operator ==(ShortGuid a, ShortGuid b)
        {
            return a.m_guid == b.m_guid;
        }

        public static bool operator !=(ShortGuid a, ShortGuid b)
        {
            return a.m_guid != b.m_guid;
        }
    }
}
