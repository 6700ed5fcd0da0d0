/*
 * The kind of competition a CompetitionButton opens.
 */
public enum CompetitionType
{
    League,
    Cup
}
