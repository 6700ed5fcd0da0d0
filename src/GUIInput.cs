/*
 * Base class for clickable buttons. It listens to the Button's onClick while enabled and forwards
 * each click to InputManager, which plays clickAudio and calls the subclass's Action only when
 * input is not locked.
 */
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public abstract class GUIInput : MonoBehaviour
{
	private Button button;

	public AudioClip clickAudio;

	public void Awake()
	{
		button = gameObject.GetComponent<Button>();
		if (button == null)
		{
			Debugger.LogError("Button component not found in gameobject:" + gameObject.name);
		}
	}

	public void OnEnable()
	{
		// The listener is added here and removed in OnDisable, so a button that is disabled and
		// re-enabled still fires once per click.
		button.onClick.AddListener(OnClick);
	}

	public void OnDisable()
	{
		button.onClick.RemoveListener(OnClick);
	}

	private void OnClick()
	{
		Singleton<InputManager>.Instance.RegisterInput(this);
	}

	public abstract void Action();
}
