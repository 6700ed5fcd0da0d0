/*
 * Plays a window's GUIAnimation on the Animator of the same object and reports completion through
 * OnAnimationEnd. Play stores the animation and clamps its delay at zero, then either starts it at
 * once or holds the first frame until the delay passes. TweenStarted and TweenEnded are the public
 * points called when the clip starts and ends, and the sign of the duration picks which one
 * finishes. Finishing poses the clip on its last frame, disables the Animator and notifies the
 * listener at the end of the frame.
 */
#region Imports
using UnityEngine;
using System.Collections;
using DebugTools;
#endregion

/// <summary>
/// Window animator.
/// </summary>
public class WindowAnimator : MonoBehaviour
{
    [SerializeField]
    private GUIAnimation guiAnimation;

    [SerializeField]
    private Animator animator;

    private Coroutine delayRoutine;

    /// <summary>
    /// The animation end delegate.
    /// </summary>
    public delegate void AnimationDelegate(GUIAnimation animation);

    /// <summary>
    /// When finish the animation.
    /// </summary>
    public event AnimationDelegate OnAnimationEnd;

    /// <summary>
    /// Awake.
    /// </summary>
    private void Awake()
    {
        // The serialized reference is overwritten with the Animator found on this same object.
        animator = GetComponent<Animator>();
        if (animator == null)
        {
            Debugger.LogError("There are no animator attached to this window.");
        }
    }

    /// <summary>
    /// Play the specified currentAnimation.
    /// </summary>
    public void Play(GUIAnimationContext currentAnimation, GUIAnimation animationToPlay)
    {
        guiAnimation = animationToPlay;

        // A negative delay becomes 0, so -0.5 plays at once, while 1.5 waits 1.5 seconds in
        // WaitDelay.
        animationToPlay.delay = Mathf.Clamp(animationToPlay.delay, 0, Mathf.Infinity);

        if (delayRoutine != null)
        {
            StopCoroutine(delayRoutine);
            delayRoutine = null;
            if (animator != null)
            {
                animator.speed = 1;
            }
        }

        if (animationToPlay.delay != 0)
        {
            delayRoutine = StartCoroutine(WaitDelay(currentAnimation, animationToPlay));
        }
        else
        {
            PlayAnimation(currentAnimation, animationToPlay);
        }
    }

    public IEnumerator WaitDelay(GUIAnimationContext currentAnimation, GUIAnimation animationToPlay)
    {
        //  The animator play the init pose, the delay init has to stop the animation in the first frame.
        animator.Play(animationToPlay.GetGUIAnimationName());
        // Speed 0 holds the state on its first frame, so the window shows its starting pose during
        // the wait; the speed is set back to 1 afterwards.
        animator.speed = 0;
        Debugger.LogVerbose("Waiting delay started animation: " + animationToPlay.animationContext);
        yield return new WaitForSeconds(animationToPlay.delay);
        Debugger.LogVerbose("Waiting delay ended animation: " + animationToPlay.animationContext);
        animator.speed = 1;
        animator.StopPlayback();
        delayRoutine = null;
        PlayAnimation(currentAnimation, animationToPlay);
    }

    private void PlayAnimation(GUIAnimationContext currentAnimation, GUIAnimation animationToPlay)
    {
        if (animator != null)
        {
            animator.enabled = true;
            if (currentAnimation == GUIAnimationContext.Loop)
            {
                // Loop animations cross-fade with a normalized transition of duration × 0.05, so a
                // duration of 2 gives 0.1; other contexts switch instantly with Play.
                animator.CrossFade(animationToPlay.GetGUIAnimationName(), animationToPlay.duration * 0.05f);
            }
            else
            {
                animator.Play(animationToPlay.GetGUIAnimationName());
            }
        }
        else
        {
            Debugger.LogDebug("There is no animator to play the animation: " + animationToPlay.animationContext);
        }
    }
    /// <summary>
    /// The current animation has ended.
    /// </summary>
    public void TweenEnded()
    {
        // Nothing happens when nobody is subscribed to OnAnimationEnd; negative durations are
        // finished in TweenStarted instead.
        if (guiAnimation.duration >= 0 && OnAnimationEnd != null)
        {
            //  use this if you want to stop the animation at the last keyframe.
            SampleAnimationEnd(guiAnimation);

            StartCoroutine(LogicDelay());
        }
    }

    /// <summary>
    /// The current animation has started.
    /// </summary>
    public void TweenStarted()
    {
        if (guiAnimation.duration < 0 && OnAnimationEnd != null)
        {
            //  use this if you want to stop the animation at the last keyframe.
            SampleAnimationEnd(guiAnimation);

            StartCoroutine(LogicDelay());
        }
    }

    public IEnumerator LogicDelay()
    {
        // Disabling the Animator keeps the sampled last frame on screen; the listener is called at
        // the end of the frame, and PlayAnimation enables the Animator again for the next
        // animation.
        animator.enabled = false;
        yield return new WaitForEndOfFrame();
        OnAnimationEnd(guiAnimation);
    }

    private void SampleAnimationEnd(GUIAnimation animation)
    {
        // Normalized time 1 followed by Update(0) applies the clip's final pose immediately.
        animator.Play(animation.GetGUIAnimationName(), 0, 1);
        animator.Update(0.0f);
        animator.StopPlayback();
    }
}
