/*
 * Splash window logic. Before showing, it starts the menu music, lets the Blackboard handle
 * languages, and loads the localized official-app image into the RawImage.
 */
using ElmeNex.Core.Utils;

using UnityEngine;
using UnityEngine.UI;

public class Splash : WindowLogic {
	public RawImage officialApp;

	protected override void WindowShown(Window window)
	{
	}

	protected override void WindowPreShow( Window window, bool forward ) {
		Singleton<SoundManager>.Instance.playMusic ( "Music_Menu" );
		Singleton<Blackboard>.Instance.HandleLanguages();

		ManageOfficialAppImage();	
	}

	private void ManageOfficialAppImage()
	{		
		officialApp.texture = Localization.LoadLocalizedImage("Splash.OfficialApp");
	}
}
