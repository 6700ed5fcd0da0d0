/*
 * Persistent singleton that polls joystick names once per second and tracks whether a gamepad is
 * connected, going by the first non-empty name. On each change between connected and disconnected
 * it reports the new state to the analytics manager and raises SingletonGamePadControllerChanged.
 * Each frame it also forwards the Pause button to GameManager while Main Scene is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ElmeNex.Core.Utils;
using UnityEngine.SceneManagement;
using DebugTools;


public class SingletonGamePadController : PersistentSingleton<SingletonGamePadController>
{

	public delegate void SingletonGamePadControllerDelegate(bool connected);
	public event SingletonGamePadControllerDelegate SingletonGamePadControllerChanged;

	public string controllerName;
	public bool connected = false;

	#region Lifecycle

	private IEnumerator CheckForControllers ()
	{
		while ( true )
		{
			string[] controllers = Input.GetJoystickNames ();
			string firstController = null;
			for (int i = 0; i < controllers.Length; i++)
			{
				// Empty entries are skipped, so a list holding only empty names counts as no
				// controller.
				if (!string.IsNullOrEmpty(controllers[i]))
				{
					firstController = controllers[i];
					break;
				}
			}
		
            // Analytics and the event fire only on a change of state, and controllerName keeps the
            // last name after a disconnect.
            if ((connected == false) && (firstController != null))
			{
				connected = true;
				Debugger.LogError("[SINGLETONGAMEPADMANAGER] - Connected");
				controllerName = firstController;
                Singleton<SingletonAnalyticsManager>.Instance.DesignGamepadSettingChanged( connected );

                if (SingletonGamePadControllerChanged != null)
					SingletonGamePadControllerChanged(connected);
			} 
			else if ((connected == true) && (firstController == null))
			{
				connected = false;
				Debugger.LogError("[SINGLETONGAMEPADMANAGER] - Disconnected");
                Singleton<SingletonAnalyticsManager>.Instance.DesignGamepadSettingChanged(connected);

                if (SingletonGamePadControllerChanged != null)
					SingletonGamePadControllerChanged(connected);
			}

			// Waiting one second between polls means a change is noticed up to a second late.
			yield return new WaitForSeconds (1f);
		}
	}

	private void Awake()
	{
		// The polling loop runs until StopAllCoroutines in OnDestroy.
		StartCoroutine( CheckForControllers() );

	}

    private void Update()
    {
        if ( Input.GetButtonDown( "Pause" ) )
        {
            if ( SceneManager.GetActiveScene().name == "Main Scene" )
                Singleton<GameManager>.Instance.PauseButtonPressed();
        }

    }

    protected override void OnDestroy()
	{
		// Subscribers are cleared before the base singleton teardown runs.
		SingletonGamePadControllerChanged = null;
		StopAllCoroutines();
		base.OnDestroy();
	}
	#endregion

}
