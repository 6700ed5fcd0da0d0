/*
 * Fills a lobby window's view: when StaticConfigure runs, the division emblem shows
 * DivisionManager's current division, and EnableTutorial and DisableTutorial show and hide a
 * tutorial overlay while reporting the start and end of an analytics tutorial step.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;

public class DivisionLobbyViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private DivisionEmblem divisionEmblem;
	[SerializeField]
	private GameObject leaderboardButton;
	[SerializeField]
	private GameObject tutorial;
	[SerializeField]
	private Animator tutorialAnimator;
	[SerializeField]
	private Text tutorialMessage;

	private float _tutorialUptime;

	protected internal override void StaticConfigure()
	{
		this.SetDivisionEmblem();
	}

	private void SetDivisionEmblem()
	{
		this.divisionEmblem.SetView(Singleton<DivisionManager>.Instance.CurrentDivision);
	}

	private void ActivateOrDisableLeaderboardButton()
	{
		this.leaderboardButton.SetActive(Social.localUser.authenticated);
	}

	public void EnableTutorial()
	{
		// Returns silently when the overlay or its animator is unassigned, so the analytics start
		// call is skipped too.
		if (this.tutorial == null || this.tutorialAnimator == null)
		{
			return;
		}
		// This value is what DisableTutorial reports as the step duration.
		this._tutorialUptime = 0f;
		this.tutorial.SetActive(true);
		this.tutorialAnimator.enabled = true;
		// The localized message is a format string, and the localized IMPROVE text fills its first
		// placeholder.
		this.tutorialMessage.text = string.Format(Localization.Get("FTUE_IMPROVE_FIRST_MESSAGE"), Localization.Get("IMPROVE"));
		Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepStart("FTUEImproveSkillsStep1");
	}

	public void DisableTutorial()
	{
		if (this.tutorial == null || this.tutorialAnimator == null)
		{
			return;
		}
		this.tutorial.SetActive(false);
		this.tutorialAnimator.enabled = false;
		Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepEnd("FTUEImproveSkillsStep1", _tutorialUptime);
	}
}
