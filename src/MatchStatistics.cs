/*
 * Holds the result of one finished match and flags about how it was played. All values are set
 * once in the constructor, and only the class itself can change them.
 */
using System;

[Serializable]
public class MatchStatistics {
    public string PlayerTeamID { get; private set; }
    public int PlayerScore { get; private set; }
    public string OpponentTeamModelTeamID { get; private set; }
    public int OpponentScore { get; private set; }
    /// <summary>
    /// Holds the goal difference from the player's side: 3–1 gives 2 and 0–2 gives -2.
    /// </summary>
    public int ScoreAverage => (PlayerScore - OpponentScore);
    public bool OnlyGoalsByKicking { get; private set; }
    public bool PowerUpUsed { get; private set; }
    public bool OnlyGoalsInRivalField { get; private set; }
    /// <summary>
    /// True only when the opponent scored zero goals, whatever the player scored.
    /// </summary>
    public bool NoGoalsAgainst { get { if (OpponentScore == 0) return true; else return false; } }
    public bool SprintUsed { get; private set; }

    public MatchStatistics(string playerTeamId, int playerScore, string opponentTeamModelTeamId, int opponentScore, bool onlyGoalsByKicking, bool powerUpUsed, bool onlyGoalsInRivalField, bool sprintUsed) {
        PlayerTeamID = playerTeamId;
        PlayerScore = playerScore;
        OpponentTeamModelTeamID = opponentTeamModelTeamId;
        OpponentScore = opponentScore;
        OnlyGoalsByKicking = onlyGoalsByKicking;
        PowerUpUsed = powerUpUsed;
        OnlyGoalsInRivalField = onlyGoalsInRivalField;
        SprintUsed = sprintUsed;
    }
}
