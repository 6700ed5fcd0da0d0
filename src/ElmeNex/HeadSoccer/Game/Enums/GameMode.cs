/*
 * Game modes outside Blackboard.GameMode. The career-player mode is not part of this game, so no
 * selected mode ever equals it.
 */
namespace ElmeNex.HeadSoccer.Game.Enums
{
    public static class GameMode
    {
        public const Blackboard.GameMode CareerPlayer = (Blackboard.GameMode)(-1);
    }
}
