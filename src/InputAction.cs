/*
 * The match actions a GameInput can carry; GameInputManager routes each to its own event.
 */
public enum InputAction
{
    Left,
    Right,
    Kick,
    Jump,
    PowerUp,
    Pause
}
