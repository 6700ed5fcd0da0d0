/*
 * Runs the second step of the skill-improvement tutorial on the inventory window. EnableTutorial
 * shows the overlay and the animated pointer, fills the message and reports the step start. Update
 * counts seconds while the pointer is active, and DisableTutorial hides everything and reports the
 * step end with that time.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class InventoryViewConfigurator : WindowViewConfigurator
{
    private float _tutorialUptime;

    [SerializeField]
    private GameObject PlayButton;

    [SerializeField]
    private GameObject tutorial;

    [SerializeField]
    private GameObject pointer;

    [SerializeField]
    private Animator pointerAnimator;

    [SerializeField]
    private Text tutorialMessage;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
    }

    public void EnableTutorial()
    {
        // If any of these three references is unassigned, the tutorial stays hidden and no start
        // event is sent; DisableTutorial makes the same check, so start and end events stay
        // paired.
        if (tutorial == null || pointer == null || pointerAnimator == null)
        {
            return;
        }

        tutorial.SetActive(true);
        // Reset here so the time reported on disable covers only this showing.
        _tutorialUptime = 0;

        // Enable the pointer around the $$ String.
        pointer.SetActive(true);
        pointerAnimator.enabled = true;

        tutorialMessage.text = string.Format(Localization.Get("FTUE_IMPROVE_SECOND_MESSAGE"), Localization.Get("SPEED"));

        Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepStart("FTUEImproveSkillsStep2");
    }

    public void DisableTutorial()
    {
        if (tutorial == null || pointer == null || pointerAnimator == null)
        {
            return;
        }

        tutorial.SetActive(false);
        pointer.SetActive(false);
        pointerAnimator.enabled = false;

        Singleton<SingletonAnalyticsManager>.Instance.ProgressionTutorialStepEnd("FTUEImproveSkillsStep2", _tutorialUptime);
    }

    void Update()
    {
        if (pointer == null)
        {
            return;
        }

        if (pointer.activeSelf)
        {
            _tutorialUptime += Time.deltaTime;
        }
    }
}
