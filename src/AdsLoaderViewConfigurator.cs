/*
 * Wraps the loading window's fill-image progress bar with DOTween fill animations. At most one
 * tween is alive at a time, because the previous one is killed before any new value or tween is
 * applied.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdsLoaderViewConfigurator : WindowViewConfigurator
{
    //PROGRESS BAR
    [SerializeField]
    private Image ProgressBar;

    //PROGRESS BAR CONTROL:
    [SerializeField]
    private GameObject PlayButtonGO;
    [SerializeField]
    private GameObject ProgressBarGO;

    private Tween tween;

    public float ProgressBarCurrentValue
    {
        get { return ProgressBar.fillAmount; }
    }

    //Offical application image
    [SerializeField]
    private RawImage officialApp;

    private void EndTween()
    {
        if (tween != null && tween.IsActive())
        {
            // Kill(false) stops the tween without jumping to its end value, so the bar keeps its
            // current fill.
            tween.Kill(false);
        }
    }

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        //Not used
    }

    public void ManageOfficialAppImage()
    {
        officialApp.texture = Localization.LoadLocalizedImage("Splash.OfficialApp");
    }

    public void SetProgressBar(float value)
    {
        EndTween();
        ProgressBar.fillAmount = value;
    }

    public void SetProgressBarAndStartTween(float initialValue, float endValue, float time)
    {
        EndTween();
        ProgressBar.fillAmount = initialValue;
        // Example: (0.5, 0.7, 5) sets the fill to 0.5, then animates it to 0.7 over five seconds.
        tween = ProgressBar.DOFillAmount(endValue, time);
    }

    public void CompleteProgressBar(float time)
    {
        EndTween();
        // Animates from whatever fill the bar has now up to 1.
        tween = ProgressBar.DOFillAmount(1f, time);
    }

    public void ShowPlayButton()
    {
        EndTween();
    }



}
