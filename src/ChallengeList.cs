/*
 * A list of Challenge entries tagged with the data class key "HSCL", with constructors for an
 * empty list, an existing list, or a starting capacity.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

/// <summary>
/// Challenge container
/// </summary>
[DataClass("HSCL")]
public sealed class ChallengeList : DataContainerList<Challenge>
{
    public ChallengeList()
    {
        
    }

    public ChallengeList(System.Collections.Generic.IList<Challenge> list) : base(list)
    {
    }

    public ChallengeList(int capacity) : base(capacity)
    {
    }
}
