/*
 * Holds one division's standing and match statistics for saving. Each public field carries a Data
 * or Child attribute, and the model constructor copies every field out of a DivisionModel, so a
 * new field needs both an attribute here and a line in that constructor.
 */
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data;
using ElmeNex.Serializers.Data.Collections;

[DataClass("HSDD", 2u, 2u)]
public class DivisionData : DataContainer
{
    [Data("ID", 2u, 0, false, null, false, false, "")]
    public int ID;
    [Data("CurrentPosition", 2u, 0, false, null, false, false, "")]
    public int CurrentPosition;
    [Data("PreviousPosition", 2u, 0, false, null, false, false, "")]
    public int PreviousPosition;
    /// <summary>
    /// Marked Child rather than Data; it is the only collection-valued field in the class.
    /// </summary>
    [Child("LastOpponentsId", 2u, false, false, false, false, false, false, "")]
    public StringList LastOpponentsId;
    [Data("WonMatchesStreak", 2u, 0, false, null, false, false, "")]
    public int WonMatchesStreak;
    [Data("GatchaReceived", 2u, false, false, null, false, false, "")]
    public bool GatchaReceived;
    [Data("LastMatchRewardReceived", 2u, false, false, null, false, false, "")]
    public bool LastMatchRewardReceived;
    //Data for statistics of player  
    [Data("MatchesPlayed", 2u, 0, false, null, false, false, "")]
    public int MatchesPlayed;
    [Data("WonMatches", 2u, 0, false, null, false, false, "")]
    public int WonMatches;
    [Data("LostMatches", 2u, 0, false, null, false, false, "")]
    public int LostMatches;



    /// <summary>
    /// Leaves every field at its default: zeros, false, and a null opponent list.
    /// </summary>
    public DivisionData() {}

    public DivisionData(DivisionModel divisionModel) 
    {
        ID = divisionModel.ID;
        CurrentPosition = divisionModel.CurrentPosition;
        PreviousPosition = divisionModel.PreviousPosition;
        // Wraps the model's opponent ids in a new StringList instead of assigning the model's
        // collection.
        LastOpponentsId = new StringList(divisionModel.LastOpponentsIds);
        WonMatchesStreak = divisionModel.WonMatchesStreak;
        MatchesPlayed = divisionModel.MatchesPlayed;
        WonMatches = divisionModel.WonMatches;
        LostMatches = divisionModel.LostMatches;
        GatchaReceived = divisionModel.GatchaReceived;
        LastMatchRewardReceived = divisionModel.LastMatchRewardReceived;
    }
}
