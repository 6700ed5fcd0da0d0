/*
 * Routes each GameInput to one of five UnityEvents chosen by its action, passing the pressed flag.
 * Listeners get true on press and false on release. Pause inputs are accepted but raise nothing.
 * GameInputEvent is a serializable UnityEvent<bool>, so listeners can be wired in the inspector.
 */
using System;
using ElmeNex.Core.Utils;
using UnityEngine.Events;

[Serializable]
public class GameInputEvent : UnityEvent<bool>
{
}

public class GameInputManager : Singleton<GameInputManager>
{
	public GameInputEvent left;
	public GameInputEvent right;
	public GameInputEvent kick;
	public GameInputEvent jump;
	public GameInputEvent powerUp;

	public void RegisterInput(GameInput gameInput)
	{
		switch (gameInput.Action)
		{
			case InputAction.Left:
				left.Invoke(gameInput.pressed);
				break;
			case InputAction.Right:
				right.Invoke(gameInput.pressed);
				break;
			case InputAction.Kick:
				kick.Invoke(gameInput.pressed);
				break;
			case InputAction.Jump:
				jump.Invoke(gameInput.pressed);
				break;
			case InputAction.PowerUp:
				powerUp.Invoke(gameInput.pressed);
				break;
			case InputAction.Pause:
				break;
		}
	}
}
