/*
 * Shows exactly one of the back and next buttons: back when returning is allowed, next otherwise.
 */
using UnityEngine;

using ElmeNex.Core.Utils;


public class TournamentTableViewConfigurator : WindowViewConfigurator {
	public GameObject backButton;
	public GameObject nextButton;

	protected override void DynamicConfigure(WindowViewConfiguration configuration) {}

	public void ConfigureNavigationButtons(bool backActiveState) {
		backButton.SetActive(backActiveState);
		nextButton.SetActive(!backActiveState);
	}
}
