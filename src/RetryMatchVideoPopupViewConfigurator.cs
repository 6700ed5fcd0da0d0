/*
 * Shows or hides the internet-required notice from the configuration, and swaps the main text when
 * the video is watched, paid for or aborted.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class RetryMatchVideoPopupViewConfigurator : WindowViewConfigurator
{
	[SerializeField] private Text mainText;
	[SerializeField] private GameObject internetConnectionRequired;
	[SerializeField] private Text price;
	[SerializeField] private GameObject payButton;
	[SerializeField] private GameObject videoButton;

	protected override void DynamicConfigure (WindowViewConfiguration configuration)
	{
		// Parameter 0 is a bool, and the notice is shown when it is false.
		internetConnectionRequired.SetActive(!(bool)configuration.parameters[0]);
	}

	public void SetVideoWatchedOrPaymentCompletedView()
	{
		mainText.text = Localization.Get("THANKSRETRY");
		// Hiding both the pay and video buttons stops a second retry from starting during the
		// three-second close delay.
		payButton.SetActive(false);
		videoButton.SetActive(false);
	}

	public void SetUnableToPresentVideoView()
	{
	}
	
	public void SetVideoAbortedView()
	{
		mainText.text = Localization.Get("VIDEO_NOT_SKIPPING");
		payButton.SetActive(false);
		videoButton.SetActive(false);
	}
}
