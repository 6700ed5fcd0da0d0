/// <summary>
/// Stores a tournament cup record built on TournamentModel under the class key "HSTournamentCup",
/// with the same data keys as LeagueCup except that it has no "Prize" entry.
/// </summary>
[ElmeNex.Core.Data.Attributes.DataClass("HSTournamentCup")]
public class TournamentCup : TournamentModel
{
    [ElmeNex.Core.Data.Attributes.Data("Name", 0u, "", false, null, false, false, "")]
    public string name;
    [ElmeNex.Core.Data.Attributes.Data("Matches", 0u, 0, false, null, false, false, "")]
    public int matches;
    [ElmeNex.Core.Data.Attributes.Data("Locked", 0u, true, false, null, false, false, "")]
    public bool locked;
    [ElmeNex.Core.Data.Attributes.Data("Won", 0u, false, false, null, false, false, "")]
    public bool won;
    /// <summary>
    /// Stored under the key "UnlockPrize", not under the field's own name.
    /// </summary>
    [ElmeNex.Core.Data.Attributes.Data("UnlockPrize", 0u, 0, false, null, false, false, "")]
    public int unlockprice;
    [ElmeNex.Core.Data.Attributes.Data("TimesStarted", 0u, 0, false, null, false, false, "")]
    public int TimesStarted;
    [ElmeNex.Core.Data.Attributes.Data("TimesEnded", 0u, 0, false, null, false, false, "")]
    public int TimesEnded;


    /// <summary>
    /// Has no Data attribute, so this field is given no data key here.
    /// </summary>
    public  int minimumaverage;
}
