/*
 * Static setup for the settings window. It writes the selected language name in upper case and
 * hides the restore purchases button. The other button fields are left as they are.
 */
using ElmeNex.Core.Utils;

using UnityEngine;
using UnityEngine.UI;


public class SettingsGeneralViewConfigurator : WindowViewConfigurator {
	public Text currentLanguageLabel;
	
	public Button reportFeedbackButton;

	public GameObject restorePurchasesButton;
	
	public GameObject everyplayButton;
	
	protected internal override void StaticConfigure()
	{
		currentLanguageLabel.text = Localization.Get("SELECTEDLANG").ToUpper();

		restorePurchasesButton.SetActive(false);
	}

	private void ManageReportFeedbackButton()
	{
	}
}
