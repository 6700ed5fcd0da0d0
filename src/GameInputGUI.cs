/*
 * Turns pointer events on an on-screen button into press and release inputs for GameInputManager,
 * and swaps the button sprite to match. Pointer enter counts as a press and pointer exit as a
 * release, so a finger sliding between buttons moves the press along with it.
 */
using Doozy.Engine;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameInputGUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private Image imageToChange;
	[SerializeField]
	private Sprite spriteOn;
	[SerializeField]
	private Sprite spriteOff;
	[SerializeField]
	private InputAction action;

	private bool touching;

	private void LateUpdate()
	{
		// If every touch has ended without a pointer-up or exit reaching this button, sends a
		// release so the action is not left held.
		if (Input.touchCount == 0 && touching)
		{
			touching = false;
			Action(false);
		}
	}

	public void Action(bool pressed)
	{
		imageToChange.sprite = pressed ? spriteOn : spriteOff;
		Singleton<GameInputManager>.Instance.RegisterInput(new GameInput(InputType.GUI, action, pressed));

	}

	public void OnPointerDown(PointerEventData eventData)
	{
		touching = true;
		Action(true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		touching = false;
		Action(false);
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		touching = true;
		Action(true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		touching = false;
		Action(false);
	}
}
