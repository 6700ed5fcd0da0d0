/*
 * The reasons the input manager may be locked; input passes only when none holds it.
 */
public enum InputManagerLockContext
{
    WindowManagerAnimating,
    Purchasing,
    ImprovingSkill,
    SimulatingMatchmaking
}
