/*
 * Phase of a cup. The values index Tournament.Historic (2 = quarter-finals, 3 = semi-finals, 4 = final).
 */
public enum Phase
{
    GroupStage = 0,
    Groups = GroupStage,
    RoundOf16 = 1,
    QuarterFinal = 2,
    SemiFinal = 3,
    Final = 4,
    Ended = 5
}
