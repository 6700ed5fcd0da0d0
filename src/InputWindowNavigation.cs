/*
 * Button action that either goes back or opens a configured window; with backButton set, windowId
 * is ignored, and WindowId.Null makes any other press do nothing.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;

public class InputWindowNavigation : GUIInput {
    public WindowId windowId;
    public bool backButton;

    public override void Action() {
        if (backButton) {
            Debugger.LogVerbose("Input go back.");
            Singleton<WindowManager>.Instance.Back();
        } else {
            if (windowId != WindowId.Null) {
                Debugger.LogVerbose("Navigate to: " + windowId);
                Singleton<WindowManager>.Instance.NavigateTo(windowId, null);
            }
        }
    }
}
