/*
 * Runs the end-of-division window. On pre-show it saves the blackboard and animates the
 * progression track from the previous to the current position. When the track's static completion
 * event fires, it triggers the change-division animation on the window's view configurator. Once
 * shown, it reports the result to analytics, and GoToNext picks the next window from
 * DivisionManager's ascend, descend and top flags. Particle sorting layers follow the window
 * between foreground and background.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class DivisionEnd : WindowLogic
{

    [SerializeField]
    private AudioClip AnimationAudio;

    [SerializeField]
    private DivisionProgression divisionProgression;

    public void OnEnable()
    {
        // The completion event is static, so the handler is attached only while this component is
        // enabled, and any DivisionProgression that finishes triggers it.
        DivisionProgression.OnAnimationCompleted += HandleOnDivisionProgressionAnimationCompleted;
    }

    public void OnDisable()
    {
        DivisionProgression.OnAnimationCompleted -= HandleOnDivisionProgressionAnimationCompleted;
    }

    public void GoToNext()
    {
        // Ascent leads to the Gatcha window only on a first ascension without a received Gatcha;
        // otherwise it leads to the score menu. Descent and reaching the top also lead to the
        // score menu. With none of the flags set, nothing happens.
        if (DivisionManager.Instance.UserDidAscend)
        {
            if (DivisionManager.Instance.FirstTimeAscension && !DivisionManager.Instance.GatchaReceived)
            {
                WindowManager.Instance.NavigateTo(WindowId.Gatcha);
            }
            else
            {
                WindowManager.Instance.NavigateTo(WindowId.ScoreMenu);
            }
        }
        else if (DivisionManager.Instance.UserDidDescend)
        {
            WindowManager.Instance.NavigateTo(WindowId.ScoreMenu);
        }
        else if (DivisionManager.Instance.UserReachedTop)
        {
            WindowManager.Instance.NavigateTo(WindowId.ScoreMenu);
        }
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        // Saving happens before the progression animation starts.
        Blackboard.Instance.Save();

        if (divisionProgression != null)
        {
            divisionProgression.gameObject.SetActive(true);
            // Both positions come from the current division, so the marker moves from where it
            // stood before the match to where it stands now.
            divisionProgression.SetViewAndAnimate(DivisionManager.Instance.CurrentDivision.Length, DivisionManager.Instance.CurrentDivision.PreviousPosition, DivisionManager.Instance.CurrentDivision.CurrentPosition, DivisionManager.Instance.CurrentDivision.CanDescend);
        }
    }

    protected override void WindowShown(Window window)
    {
        SingletonAnalyticsManager.DivisionResult result;
        DivisionModel division;
        // Descent reports the division one step below, ascent the one a step above, and reaching
        // the top the current one; with none of these flags set, no event is sent.
        if (DivisionManager.Instance.UserDidDescend)
        {
            result = SingletonAnalyticsManager.DivisionResult.Descent;
            division = DivisionManager.Instance.GetNextDivision(DivisionManager.Instance.CurrentDivision, -1);
        }
        else if (DivisionManager.Instance.UserDidAscend)
        {
            result = SingletonAnalyticsManager.DivisionResult.Ascent;
            division = DivisionManager.Instance.GetNextDivision(DivisionManager.Instance.CurrentDivision, 1);
        }
        else if (DivisionManager.Instance.UserReachedTop)
        {
            result = SingletonAnalyticsManager.DivisionResult.ReachTop;
            division = DivisionManager.Instance.CurrentDivision;
        }
        else
            return;

        SingletonAnalyticsManager.Instance.DesignDivisionEnd(result, division.Category, division.Number);
    }

    protected override void WindowOnForeground(Window window)
    {
        ParticleSystem[] particles = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            // Only the sorting layer of each child particle system's renderer changes, to
            // Foreground here and to Background below.
            particle.GetComponent<Renderer>().sortingLayerName = "Foreground";
        }
    }

    protected override void WindowOnBackground(Window window)
    {
        ParticleSystem[] particles = this.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            particle.GetComponent<Renderer>().sortingLayerName = "Background";
        }
    }

    protected void HandleOnDivisionProgressionAnimationCompleted()
    {
        PlayChangeDivisionAnimation();
    }

    #region sounds/animations
    protected void PlayChangeDivisionAnimation()
    {
        if (
            WindowManager.Instance.CurrentWindow != null
            && WindowManager.Instance.CurrentWindow.WindowViewConfigurator != null)
        {
            var divisionEndViewConfigurator =
                WindowManager.Instance.CurrentWindow.WindowViewConfigurator as DivisionEndViewConfigurator;
            // The cast yields null when another kind of configurator is current, and then nothing
            // plays.
            if (divisionEndViewConfigurator != null)
            {
                divisionEndViewConfigurator.TriggerChangeDivisionAnimation();
            }
        }
    }

    private void AnimationPlaySound()
    {
        if (AnimationAudio != null)
        {
            Singleton<SoundManager>.Instance.playSfx(AnimationAudio);
        }
    }
    #endregion
}
