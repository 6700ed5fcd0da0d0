/*
 * A saved list of matches: one stage of a league, or one round of a cup.
 */
using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

[DataClass("HSML")]
public sealed class MatchList : DataContainerList<Match>
{
    public MatchList()
    {
    }

    public MatchList(IList<Match> list) : base(list)
    {
    }

    public MatchList(int capacity) : base(capacity)
    {
    }
}
