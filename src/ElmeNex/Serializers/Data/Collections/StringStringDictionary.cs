/*
 * A string-to-string form of the generic data container dictionary, tagged with its own DataClass
 * identifier. The constructors only pass through to the base: empty, seeded from an existing
 * dictionary, or with an initial capacity.
 */
#region NameSpaces

using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

#endregion

namespace ElmeNex.Serializers.Data.Collections
{
    [DataClass("SSDCD", 0u, 0u)]
    public sealed class StringStringDictionary : DataContainerDictionary<string, string>
    {
        #region Constructors

        public StringStringDictionary()
        {
        }

        public StringStringDictionary(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
        }

        public StringStringDictionary(int capacity)
            : base(capacity)
        {
        }

        #endregion
    }
}
