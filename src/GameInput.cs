/// <summary>
/// Carries one input event: its source type, its action and whether it was pressed or released.
/// ToString joins the three with spaces, e.g. "GUI Kick True".
/// </summary>
public class GameInput
{
	public InputType Type;
	public InputAction Action;
	public bool pressed;

	public GameInput(InputType type, InputAction action, bool pressed)
	{
		Type = type;
		Action = action;
		this.pressed = pressed;
	}

	public override string ToString()
	{
		return Type + " " + Action + " " + pressed;
	}
}
