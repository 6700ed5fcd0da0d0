/*
 * Settings window logic that records whether the platform social user was signed in when the
 * window opened. If that flag is set and the user has signed out since, the flag is cleared and
 * Play Games autologin is turned off. Hiding the window in the non-forward direction saves the
 * Blackboard. RestorePurchases locks input for purchasing and opens an info popup.
 */
using System.Collections.Generic;

using ElmeNex.Core.Utils;

using UnityEngine;


public class SettingsGeneral : WindowLogic {
	protected override void WindowPreShow(Window window, bool forward)
	{
		Singleton<Blackboard>.Instance.GameServicesAuthentified = Social.localUser.authenticated;
	}

	protected override void WindowPreHide(Window window, bool forward)
	{		
		if (Singleton<Blackboard>.Instance.GameServicesAuthentified && !Social.localUser.authenticated)
		{
			Singleton<Blackboard>.Instance.GameServicesAuthentified = Social.localUser.authenticated;
			Singleton<Blackboard>.Instance.config.PlayGamesAutologinEnabled = false;
		}
		
		if (!forward)
		{
			DebugTools.Debugger.LogVerbose("Saving in Settings.");
			Singleton<Blackboard>.Instance.Save(5);
		}
	}
	
	protected override void WindowHidden(Window window)
	{
		// This repeats the pre-hide check. When WindowPreHide already cleared the flag, this block
		// is skipped, so this save only happens when the sign-out is first noticed after the
		// pre-hide step.
		if (Singleton<Blackboard>.Instance.GameServicesAuthentified && !Social.localUser.authenticated)
		{
			Singleton<Blackboard>.Instance.GameServicesAuthentified = Social.localUser.authenticated;
			Singleton<Blackboard>.Instance.config.PlayGamesAutologinEnabled = false;
			Singleton<Blackboard>.Instance.Save();
		}
	}

	public void RestorePurchases() {
		Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.Purchasing);
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.InfoPopup, new WindowViewConfiguration(WindowContext.RestoringPurchases, new List<object>() { Localization.Get("RESTORINGPURCHASES") } ));
	}
}
