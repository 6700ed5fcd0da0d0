/*
 * How a League is played: Standard (the league mode) and League are the same double round robin
 * (a league of n teams has 2(n-1) match days, as LeagueCup.matches/2+1 = teams implies);
 * Tournament is a cup group: one round robin, no draws in simulated matches. Stored as int.
 */
public enum TypeLeague
{
    Standard = 0,
    League = Standard,
    Tournament = 1
}
