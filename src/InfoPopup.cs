/*
 * Drives a shared information popup whose behaviour depends on the context in its view
 * configuration. In the video-request context, showing it starts the view's spinner. Its button
 * either goes back or, for the startup popup, opens a URL and closes only when the startup popup
 * isn't modal. Hiding it runs a follow-up chosen by context: opening the player editor from the
 * main screen, rechecking Android permissions and loading the next scene, or starting, restarting
 * or flagging the tutorial in the game manager.
 */
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InfoPopup : WindowLogic
{
	public InfoPopup()
	{
	}

	public void ClosePopup()
	{
		WindowContext context = this.Window.WindowViewConfigurator.Configuration.Context;
		if (context != WindowContext.StartupInformationPopup)
		{
			Singleton<WindowManager>.Instance.Back(true);
		}
		else
		{
			// Startup popups keep their URL at parameters[4]; when startupInfoPopup is null or
			// modal, the popup stays open after the URL is opened.
			Application.OpenURL(this.Window.WindowViewConfigurator.Configuration.parameters[4] as string);
			if (Singleton<Blackboard>.Instance.startupInfoPopup != null && !Singleton<Blackboard>.Instance.startupInfoPopup.modal)
			{
				Singleton<WindowManager>.Instance.Back(true);
			}
		}
	}

	public void SpinnerDidFinish()
	{
		WindowContext context = this.Window.WindowViewConfigurator.Configuration.Context;
		if (context == WindowContext.RequestingVideoPopup)
		{
		}
	}

	protected override void WindowShown(Window window)
	{
		InfoPopupViewConfigurator infoPopupViewConfigurator = window.WindowViewConfigurator as InfoPopupViewConfigurator;
		WindowContext context = infoPopupViewConfigurator.Configuration.Context;
		if (context == WindowContext.RequestingVideoPopup)
		{
			infoPopupViewConfigurator.StartSpinner();
		}
	}

	protected override void WindowHidden(Window window)
	{
		// Hidden runs after Back, so every case below acts on the state of the window that is now
		// underneath.
		WindowContext context = this.Window.WindowViewConfigurator.Configuration.Context;
		switch (context)
		{
		case WindowContext.RequestingVideoPopup:
			break;
		case WindowContext.NoCustomEditor:
		{
			// The player editor opens only when the revealed window's logic is Main; for any other
			// window this case does nothing.
			Main main = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as Main;
			if (main != null)
			{
				main.GoToPlayerEditor();
			}
			break;
		}
		case WindowContext.AndroidPermissions:
		{
			AndroidPermissionsChecker androidPermissionsChecker = FindObjectOfType<AndroidPermissionsChecker>();
			if (androidPermissionsChecker != null)
			{
				// All() is true for an empty list, so with no mandatory permissions the scene load
				// goes ahead; any permission not granted triggers a new request instead.
				bool allGranted = androidPermissionsChecker.MandatoryPermissionsToRequest.All((AndroidPermission permission) => androidPermissionsChecker.Helper.IsGranted(permission));
				if (!allGranted)
				{
					Debugger.LogError("[InfoPopUp] Requesting permissions after popup closure...", LogColor.none, LogStyle.standard);
					androidPermissionsChecker.RequestPermissions();
				}
				else
				{
					Debugger.LogInfo("[InfoPopUp] All mandatory permissions granted", LogColor.none, LogStyle.standard);
					this.StartLoadScene();
				}
			}
			else
			{
				Debugger.LogError("[InfoPopUp] Android Permission Checker not found!", LogColor.none, LogStyle.standard);
				// With no checker in the scene, loading still starts so startup is not blocked.
				this.StartLoadScene();
			}
			break;
		}
		case WindowContext.FTUETutorial:
			// Each tutorial case returns early when no valid GameManager singleton exists, so
			// closing the popup then has no effect.
			if (!Singleton<GameManager>.IsInstanceValid)
			{
				return;
			}
			Singleton<GameManager>.Instance.TutorialManager.StartTutorial();
			break;
		case WindowContext.FTUETutorialLostMatch:
			if (!Singleton<GameManager>.IsInstanceValid)
			{
				return;
			}
			Singleton<GameManager>.Instance.RestartMatch();
			break;
		case WindowContext.FTUETutorialCompleted:
			if (!Singleton<GameManager>.IsInstanceValid)
			{
				return;
			}
			Singleton<GameManager>.Instance.TutorialCompletedPopupShown = true;
			break;
		default:
			break;
		}
	}

	protected void StartLoadScene()
	{
		Debugger.LogError("[InfoPopUp] - Starting load game in scene " + SceneManager.GetActiveScene().name, LogColor.none, LogStyle.standard);
		// The ads loader scene is loaded only from the permissions checker scene; from any other
		// scene the method just logs and nothing loads.
		if (SceneManager.GetActiveScene().name == "AndroidPermissionsChecker")
		{
			Debugger.LogError("[InfoPopUp] - Loading Ads Loader Scene...", LogColor.none, LogStyle.standard);
			SceneManager.LoadScene("Ads Loader Scene");
		}
		else
		{
			Debugger.LogError("[InfoPopUp] - Won't load game in scene " + SceneManager.GetActiveScene().name, LogColor.none, LogStyle.standard);
		}
	}
}
