/*
 * Sets up the match players header with the same rule as the loader: the title is hidden in
 * Division mode and the emblem otherwise. It also runs an improve-skills tutorial overlay.
 * Enabling it resets a timer, shows the localized message and reports a tutorial step start.
 * Update adds frame time while the overlay is active, and disabling reports the step end with that
 * accumulated time.
 */
using UnityEngine;
using UnityEngine.UI;

using ElmeNex.Core.Utils;

public class MatchPlayersViewConfigurator : WindowViewConfigurator
{
	[SerializeField]
	private RawImage _background;
    [SerializeField] private DivisionEmblem divisionEmblem;
    [SerializeField] private GameObject title;

    [SerializeField] private GameObject tutorial;
    [SerializeField] private Animator tutorialAnimator;
    [SerializeField] private Text tutorialMessage;

    /// <summary>
    /// Seconds the tutorial object has been active since the last EnableTutorial; this value is
    /// sent with the step-end event.
    /// </summary>
    private float _tutorialUptime;

	protected internal override void StaticConfigure()
	{
        ConfigureHeaders();
        SetDivisionEmblem();
	}

    public void EnableTutorial()
    {
        if(tutorial == null || tutorialAnimator == null) return;
        
        _tutorialUptime = 0;
        tutorial.SetActive(true);
        tutorialAnimator.enabled = true;

        tutorialMessage.text = string.Format(Localization.Get("FTUE_IMPROVE_FIRST_MESSAGE"),
                                             Localization.Get("IMPROVE"));
        ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepStart("FTUEImproveSkillsStep1");
    }

    public void DisableTutorial()
    {
        if(tutorial == null || tutorialAnimator == null) return;
        
        tutorial.SetActive(false);
        tutorialAnimator.enabled = false;
        ElmeNex.Core.Utils.Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepEnd("FTUEImproveSkillsStep1", _tutorialUptime);
    }

    private void Update()
    {
        if (tutorial == null) return;

        if (tutorial.activeSelf)
        {
            // Time accumulates only while the tutorial object itself is active.
            _tutorialUptime += Time.deltaTime;
        }
    }

    /// <summary>
    /// In Events mode the background takes the event texture. The fitter aspect becomes 1.7 when
    /// the canvas camera is wider than 16:9 (1.7777778), and 1.45 otherwise.
    /// </summary>
    private void ConfigureEventsBackground()
    {
        if (Blackboard.Instance.gameMode == Blackboard.GameMode.Events)
        {
            _background.texture = SagaEventsManager.Instance._eventTexture;
            var _canvas = WindowManager.Instance.gameObject.transform.GetComponentInChildren<Canvas>();
            
            if (_canvas != null)
            {
                var _backgroundFitter = _background.gameObject.GetComponent<AspectRatioFitter>();
                
                if (_canvas.worldCamera.aspect > 1.7777778f)
                {
                    if (_backgroundFitter != null)
                    {
                        _backgroundFitter.aspectRatio = 1.7f;
                    }
                }
                else
                {
                    _backgroundFitter.aspectRatio = 1.45f;
                }
            }
        }
    }

    private void ConfigureHeaders()
    {
        switch (Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Division:
                title.SetActive(false);
                break;
            default:
                divisionEmblem.gameObject.SetActive(false);
                break;
        }
    }

    private void SetDivisionEmblem()
    {
        divisionEmblem.SetView(DivisionManager.Instance.CurrentDivision);
    }
}
