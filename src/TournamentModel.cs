/*
 * What every cup of the game has in common: the prize paid to its winner. TournamentCup is the
 * saved cup of the user's slot.
 */
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Attributes;

public abstract class TournamentModel : DataContainer
{
    [Data("Prize", 0u, 0, false, null, false, false, "")]
    public int prize;
}
