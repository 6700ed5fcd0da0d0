/*
 * Group of a team by its quality (GroupA the strongest); sets the bonus of a team's challenges.
 */
public enum TeamGroup
{
    GroupA,
    GroupB,
    GroupC,
    GroupD,
    GroupE,
    GroupF,
    GroupG,
    GroupH
}
