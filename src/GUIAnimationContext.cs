/*
 * The moment of a window animation; animator states are named "<context>_<WindowId>".
 */
public enum GUIAnimationContext
{
    None,
    Entry,
    EntryReturning,
    Exit,
    ExitReturning,
    Loop
}
