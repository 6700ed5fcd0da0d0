/*
 * Lays out the info popup for its context. Each case toggles the button and the spinner, then
 * fills the text fields from the configuration's parameter list. The index of each text depends on
 * the context: startup popups take title, description and button label from indices 1 to 3,
 * tutorial contexts from 0 to 2 in the order description, button, title. Video requests run the
 * radial spinner with a timeout of 10, purchase restores with 30.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPopupViewConfigurator : WindowViewConfigurator
{
	public InfoPopupViewConfigurator()
	{
	}

	protected override void DynamicConfigure(WindowViewConfiguration configuration)
	{
		switch (configuration.Context)
		{
		// The button stays hidden while waiting, so the popup can't be dismissed until the timeout
		// context replaces it.
		case WindowContext.RequestingVideoPopup:
			this.buttonGameObject.SetActive(false);
			this.spinner.gameObject.SetActive(true);
			this.description.text = (configuration.parameters[0] as string);
			this.StartSpinner();
			break;
		case WindowContext.RequestingVideoTimeout:
			// On timeout the spinner animation is stopped and hidden, and the button comes back so
			// the player can close the popup.
			this.spinner.animator.StopPlayback();
			this.buttonGameObject.SetActive(true);
			this.spinner.gameObject.SetActive(false);
			this.description.text = (configuration.parameters[0] as string);
			break;
		case WindowContext.RestoringPurchases:
			this.buttonGameObject.SetActive(false);
			this.spinner.gameObject.SetActive(true);
			this.description.text = (configuration.parameters[0] as string);
			this.spinner.StartSpinnerOfType(SpinnerController.SpinnerType.Radial, 30f);
			break;
		case WindowContext.AndroidPermissions:
			this.buttonGameObject.SetActive(true);
			this.spinner.gameObject.SetActive(false);
			this.description.text = (configuration.parameters[0] as string);
			break;
		case WindowContext.FTUETutorial:
		case WindowContext.FTUETutorialLostMatch:
		case WindowContext.FTUETutorialCompleted:
			this.buttonGameObject.SetActive(true);
			this.spinner.gameObject.SetActive(false);
			this.description.text = (configuration.parameters[0] as string);
			this.button.text = (configuration.parameters[1] as string);
			// The title is optional for tutorial popups; when the prefab has none, parameters[2]
			// is simply not read.
			if (this.title != null)
			{
				this.title.gameObject.SetActive(true);
				this.title.text = (configuration.parameters[2] as string);
			}
			break;
		case WindowContext.StartupInformationPopup:
			this.buttonGameObject.SetActive(true);
			this.spinner.gameObject.SetActive(false);
			// Here the title is used without a null check, so the startup popup's prefab must have
			// one assigned.
			this.title.text = (configuration.parameters[1] as string);
			this.description.text = (configuration.parameters[2] as string);
			this.button.text = (configuration.parameters[3] as string);
			break;
		// Any other context expects the description at index 0 and the button label at index 1.
		default:
			this.buttonGameObject.SetActive(true);
			this.spinner.gameObject.SetActive(false);
			this.description.text = (configuration.parameters[0] as string);
			this.button.text = (configuration.parameters[1] as string);
			break;
		}
	}

	public void StartSpinner()
	{
		this.spinner.StartSpinnerOfType(SpinnerController.SpinnerType.Radial, 10f);
	}

	public void SpinnerDidFinish()
	{
	}

	/// <summary>
	/// The popup's button, hidden in the contexts that wait on a spinner.
	/// </summary>
	public GameObject buttonGameObject;

	public Text title;

	public Text description;

	public Text button;

	public SpinnerController spinner;
}
