/*
 * A saved list of integers.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{
    /// <summary>
    /// Stored under the class token of its DataClass attribute. The three constructors add nothing
    /// and pass straight to DataContainerList&lt;int&gt;.
    /// </summary>
    [DataClass("IDCL", 0, 0)]
    public sealed class IntegerList : DataContainerList<int>
    {
        public IntegerList() { }
        public IntegerList(IEnumerable<int> collection) : base(collection) { }
        public IntegerList(int capacity) : base(capacity) { }
    }
}
