/*
 * Where a GameInput came from: an on-screen button (GUI) or a keyboard/gamepad axis or button (Axis).
 */
public enum InputType
{
    GUI,
    Axis
}
