/*
 * Opens the Google Play store URL read from the server data in the blackboard config.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class ForceUpdatePopup : WindowLogic
{
	public ForceUpdatePopup()
	{
	}

	public void GoToTheStores()
	{
		Application.OpenURL(Singleton<Blackboard>.Instance.config.serverDataSave.googlePlayStoreURL);
	}
}
