/// <summary>
/// Plain data record for a team's weights, quality and stadium details. Two teams are equal when
/// their ID strings match, and GetHashCode parses ID with Convert.ToInt32, so IDs must be numeric
/// text. GroupQuality maps Quality into bands from GroupA (1.0 and above) down to GroupH (0.2 up to
/// 0.3). For example, 0.75 falls in GroupC, and anything below 0.2 also yields GroupA.
/// </summary>
public class Team
{
    public enum TeamGroup
    {
        GroupA, GroupB, GroupC, GroupD, GroupE, GroupF, GroupG, GroupH
    }

    // Properties
    public string ID;
    public string Name;
    public float WeightForLeague;
    public float WeightForTournament;
    public float Quality;
    public int MaxEquipation;
    public string Powerup;
    public string Stadium;
    public string StadiumNickname;
    public bool IsValid;
    public float Rating;

    public override bool Equals(object obj)
    {
        return ID == (obj as Team).ID;
    }

    public override int GetHashCode()
    {
        return System.Convert.ToInt32(ID);
    }

    // Methods
    public TeamGroup GroupQuality()
    {
        TeamGroup value = TeamGroup.GroupA;

        if (Quality >= 1.0f)
            value = TeamGroup.GroupA;
        else if (Quality >= 0.8f)
            value = TeamGroup.GroupB;
        else if (Quality >= 0.7f)
            value = TeamGroup.GroupC;
        else if (Quality >= 0.6f)
            value = TeamGroup.GroupD;
        else if (Quality >= 0.5f)
            value = TeamGroup.GroupE;
        else if (Quality >= 0.4f)
            value = TeamGroup.GroupF;
        else if (Quality >= 0.3f)
            value = TeamGroup.GroupG;
        else if (Quality >= 0.2f)
            value = TeamGroup.GroupH;

        return value;
    }
}
