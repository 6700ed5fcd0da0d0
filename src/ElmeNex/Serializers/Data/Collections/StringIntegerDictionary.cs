/*
 * Concrete, sealed string-to-int container built on DataContainerDictionary. Its three
 * constructors only forward to the base: empty, copied from a dictionary, or with an initial
 * capacity.
 */
using ElmeNex.Core.Data.Collections;
using System.Collections.Generic;


namespace ElmeNex.Serializers.Data.Collections
{
    [ElmeNex.Core.Data.Attributes.DataClass("SIDCD", 0u, 0u)]
    public sealed class StringIntegerDictionary : DataContainerDictionary<string, int>
    {
        public StringIntegerDictionary()
            : base()
        {

        }

        public StringIntegerDictionary(IDictionary<string, int> dictionary)
            : base(dictionary)
        {

        }

        public StringIntegerDictionary(int capacity)
            : base(capacity)
        {

        }
    }
}
