/*
 * Size of a cup: Simple (= Small) 8 teams straight to the quarter-finals, Medium 16 teams and
 * Complete 32 teams starting with groups of four. Stored as int.
 */
public enum TournamentType
{
    Simple = 0,
    Small = Simple,
    Medium = 1,
    Complete = 2
}
