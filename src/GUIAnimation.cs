/*
 * A serializable record of one window animation: its context, clip, start delay, duration and
 * owning window. The name built from the context and window id is the Animator state name that
 * WindowAnimator plays, so states must be named to match.
 */
using UnityEngine;
using System;

[Serializable]
public class GUIAnimation
{
    /// <summary>
    /// Animation context.
    /// </summary>
    public GUIAnimationContext animationContext;

    /// <summary>
    /// The animation.
    /// </summary>
    public AnimationClip animation;

    /// <summary>
    /// The delay of init animation.
    /// </summary>    
    public float delay;

    /// <summary>
    /// The duration.
    /// </summary>
    public float duration;

    /// <summary>
    /// The window identifier.
    /// </summary>
    public WindowId windowId;

    /// <summary>
    /// Initializes a new instance of the <see cref="GUIAnimation"/> class.
    /// <param name="animationContext">Animation context.</param>
    /// <param name="animation">Animation.</param>
    /// <param name="duration">Duration.</param>    
    /// </summary>
    public GUIAnimation(GUIAnimationContext animationContext, AnimationClip animation, float duration)
    {
        this.animationContext = animationContext;
        this.animation = animation;
        // The sign of the duration matters to WindowAnimator: zero or above ends the animation on
        // TweenEnded, while a negative value ends it on TweenStarted.
        this.duration = duration;
        // This constructor has no window and leaves delay at 0, so the name ends in _None and
        // WindowAnimator plays it at once.
        windowId = WindowId.None;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GUIAnimation"/> class.
    /// </summary>
    /// <param name="animationContext">Animation context.</param>
    /// <param name="animation">Animation.</param>
    /// <param name="delay">Delay.</param>
    /// <param name="duration">Duration.</param>
    public GUIAnimation(GUIAnimationContext animationContext, AnimationClip animation, float delay, float duration, WindowId windowId)
    {
        this.animationContext = animationContext;
        this.animation = animation;        
        this.delay = delay;
        this.duration = duration;
        this.windowId = windowId;
    }

    /// <summary>
    /// Gets the GUIA animation name.
    /// </summary>
    /// <returns>The GUIA animation name.</returns>
    public string GetGUIAnimationName()
    {
        // Enum values concatenate by their names, so context Loop with window id ShopPopup gives
        // "Loop_ShopPopup".
        return animationContext + "_" + windowId;
    }
}
