/*
 * A saved dictionary of matches by key.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

[DataClass("HSSMD")]
public sealed class StringMatchDictionary : DataContainerDictionary<string, Match>
{
    public StringMatchDictionary()
    {
    }

    /// <summary>
    /// Each constructor hands its argument to the matching DataContainerDictionary constructor and
    /// adds nothing of its own.
    /// </summary>
    public StringMatchDictionary(IDictionary<string, Match> dictionary) : base(dictionary)
    {
    }

    public StringMatchDictionary(int capacity) : base(capacity)
    {
    }
}
