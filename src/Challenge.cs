/*
 * One of the six challenges of a team: done in a match (Completed) and shown to the user (Showed).
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

[DataClass("HSCH")]
public class Challenge : DataContainer
{
    [Data("Completed", 0, false)]
    public bool Completed;

    [Data("Showed", 0, false)]
    public bool Showed;
}
