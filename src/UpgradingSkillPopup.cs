/*
 * Plays the skill upgrade animation by firing the Upgrading trigger on the assigned animator when
 * the popup is shown. When the popup is hidden, it tells the player configuration window to run
 * its post-update step, but only if that window is the current one.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;
#endregion

/// <summary>
/// Upgrading Skill Logic.
/// </summary>
public class UpgradingSkillPopup : WindowLogic
{
    /// <summary>
    /// The animator.
    /// </summary>
    public Animator animator;

    /// <summary>
    /// Window shown.
    /// </summary>
    /// <param name="window">Window.</param>
    protected override void WindowShown(Window window)
    {
        animator.SetTrigger("Upgrading");            
    }

    /// <summary>
    /// Window hidden.
    /// </summary>
    /// <param name="window">Window.</param>
    protected override void WindowHidden(Window window)
    {
        // The window id is checked first and the cast result is null-checked as well, so any other
        // window beneath the popup is left untouched.
        if (Singleton<WindowManager>.Instance.CurrentWindow.WindowId == WindowId.PlayerConfiguration)
        {
            PlayerConfiguration playerWindow = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as PlayerConfiguration;
            if (playerWindow != null)
            {
                playerWindow.PostBarUpdatePopup();
            }
        }
    }
}
