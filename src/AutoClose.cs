/*
 * Goes back and closes the current window when called; it is a public, argument-free method, so an
 * animation event at the end of a clip can call it.
 */
#region Imports
using UnityEngine;
using UnityEngine.UI;
using ElmeNex;
using ElmeNex.Core.Utils;
#endregion

/// <summary>
/// Auto close.
/// </summary>
public class AutoClose : MonoBehaviour
{
    #region MonoBehaviour
    /// <summary>
    /// Internal animation completed.
    /// </summary>
    public void InternalAnimationCompleted()
    {
        Singleton<WindowManager>.Instance.Back(true);
    }
    #endregion
}
