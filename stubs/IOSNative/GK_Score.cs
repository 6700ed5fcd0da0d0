/* Stand-in for the iOS native plugin's GameKit score: a rank and the player who holds it. */
public class GK_Score
{
    public int Rank;
    public GK_Player Player;
}

public class GK_Player
{
    public string DisplayName;
}
