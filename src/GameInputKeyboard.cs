/*
 * Polls Unity's input axes and buttons in every LateUpdate for the single action this component is
 * set to. It reports changes to GameInputManager as Axis-type inputs and plays the optional sound
 * on every report, releases included. Kick, jump and power-up report only on edges: one press when
 * the control goes down and one release when it comes up. Left and right report a press on every
 * frame the axis is held, then one release when it is let go.
 */
using System;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class GameInputKeyboardEvent : UnityEvent<bool>
{
}

public class GameInputKeyboard : MonoBehaviour
{
	[SerializeField]
	public AudioClip soundWhenPressed;

	public InputAction action;
	bool pressed = false;

	void Action()
	{
		if(soundWhenPressed != null)
		{
			ElmeNex.Core.Utils.Singleton<SoundManager>.Instance.playSfx(soundWhenPressed);
		}

		Singleton<GameInputManager>.Instance.RegisterInput(new GameInput(InputType.Axis, action, pressed));
	}

	void LateUpdate()
	{
		switch (action)
		{
			case InputAction.Left:
				EvaluateLeft();
				break;
			case InputAction.Right:
				EvaluateRight();
				break;
			case InputAction.Kick:
				EvaluateKick();
				break;
			case InputAction.Jump:
				EvaluateJump();
				break;
			case InputAction.PowerUp:
				EvaluatePowerUp();
				break;
			case InputAction.Pause:
				break;
			default:
				break;
		}
	}

	void EvaluateLeft()
	{
		// Sends a press every frame while the axis is held, unlike the edge-triggered actions
		// below.
		if (IsPressingLeft())
		{
			pressed = true;
			Action();
		}
		else if (pressed)
		{
			pressed = false;
			Action();
		}
	}

	bool IsPressingLeft()
	{
		// Compares the raw axis exactly with -1, so only full leftward input counts and a stick at
		// -0.5 reads as not pressed.
		return Input.GetAxisRaw("Horizontal") == -1;
	}

	void EvaluateRight()
	{
		if (IsPressingRight())
		{
			pressed = true;
			Action();
		}
		else if (pressed)
		{
			pressed = false;
			Action();
		}
	}

	bool IsPressingRight()
	{
		return Input.GetAxisRaw("Horizontal") == 1;
	}

	void EvaluateJump()
	{
		if (IsJumping() && !pressed)
		{
			pressed = true;
			Action();
		}
		else if (!IsJumping() && pressed)
		{
			pressed = false;
			Action();
		}
	}

	bool IsJumping()
	{
		// Jump comes from the Jump button or from full upward vertical input.
		return Input.GetButton("Jump") || Input.GetAxisRaw("Vertical") == 1;
	}

	void EvaluateKick()
	{
		if (IsPressingKick() && !pressed)
		{
			pressed = true;
			Action();
		}
		else if (!IsPressingKick() && pressed)
		{
			pressed = false;
			Action();
		}
	}

	bool IsPressingKick()
	{
		// Kick accepts either Fire2 or Fire3. Power-up uses Fire1.
		return Input.GetButton("Fire2") || Input.GetButton("Fire3");
	}

	void EvaluatePowerUp()
	{
		if (IsPressingPowerUp() && !pressed)
		{
			pressed = true;
			Action();
		}
		else if (!IsPressingPowerUp() && pressed)
		{
			pressed = false;
			Action();
		}
	}

	bool IsPressingPowerUp()
	{
		return Input.GetButton("Fire1");
	}
}
