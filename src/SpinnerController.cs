/*
 * Runs a loading spinner through its animator. Starting it picks the radial or circular sprite and
 * trigger and sets the animation speed from the timeout. SpinnerDidStart and SpinnerDidFinish
 * raise the matching UnityEvents, and stopping just deactivates the object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpinnerController : MonoBehaviour
{
	public SpinnerController()
	{
	}

	/// <summary>
	/// Speed falls as the timeout grows: radial uses 1/timeout, so 10 gives 0.1 and 30 about 0.033,
	/// while circular uses 5/timeout, so the default 5 gives 1. The timeout must be positive.
	/// </summary>
	public void StartSpinnerOfType(SpinnerController.SpinnerType type, float timeout = 5f)
	{
		base.gameObject.SetActive(true);
		switch (type)
		{
		case SpinnerController.SpinnerType.Circular:
			this.ConfigureCircularSpinner();
			this.animator.SetTrigger("LoadingCircular");
			this.animator.speed = 5f / timeout;
			break;
		case SpinnerController.SpinnerType.Radial:
			this.ConfigureRadialSpinner();
			this.animator.SetTrigger("LoadingRadial");
			this.animator.speed = 1f / timeout;
			break;
		}
	}

	public void StopSpinner()
	{
		base.gameObject.SetActive(false);
	}

	public void SpinnerDidStart()
	{
		this.spinnerDidStart.Invoke();
	}

	public void SpinnerDidFinish()
	{
		this.spinnerDidEnd.Invoke();
	}

	private void ConfigureRadialSpinner()
	{
		// Each type resets the image before its trigger fires: radial to full fill, circular to
		// 0.1 fill, no rotation and half scale.
		this.spinnerImage.overrideSprite = this.radialImage;
		this.spinnerImage.fillAmount = 1f;
	}

	private void ConfigureCircularSpinner()
	{
		this.spinnerImage.overrideSprite = this.circularImage;
		this.spinnerImage.fillAmount = 0.1f;
		this.spinnerImage.transform.rotation = Quaternion.identity;
		this.spinnerImage.transform.localScale = Vector3.one * 0.5f;
	}

	public Animator animator;

	public UnityEvent spinnerDidStart;

	public UnityEvent spinnerDidEnd;

	public Sprite radialImage;

	public Sprite circularImage;

	public Image spinnerImage;

	public enum SpinnerType
	{
		Radial,
		Circular
	}
}
