/*
 * Names of GameManager's game states that the match window compares against.
 */
public static class GameState
{
    /// <summary>The match is being played (the game loop runs).</summary>
    public const GameManager.Game PLAY = GameManager.Game.Running;
}
