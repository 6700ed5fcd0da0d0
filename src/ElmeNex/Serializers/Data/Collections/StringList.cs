/*
 * Serializable list of strings built on DataContainerList, used by AssetIDStore for variations;
 * each constructor passes straight to the base list.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;
// ReSharper disable once CheckNamespace
namespace ElmeNex.Serializers.Data.Collections
{
    [DataClass("SDCL", 0, 0)]
    public sealed class StringList : DataContainerList<string>
    {
        public StringList() { }
        public StringList(IEnumerable<string> collection) : base(collection) { }
        public StringList(int capacity) : base(capacity) { }
    }
}
