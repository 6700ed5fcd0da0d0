/*
 * Numbers the tutorial steps; None is zero, and the tutorial manager treats a current step with
 * None as not yet started.
 */
using DebugTools;
using ElmeNex.Core.Utils;

public class HSTutorialId
{
    public enum TutorialId
    {
        None = 0,
        MoveForward = 1,
        MoveBackwards = 2,
        DashForward = 3,
        DashBackwards = 4,
        GoalWithTheFoot = 5,
        GoalWithTheHead = 6,
        GoalWithThePowerUp = 7,
        WinMatch = 8
    }
}
