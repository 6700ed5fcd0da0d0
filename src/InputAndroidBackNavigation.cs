/*
 * Turns the Escape key, which Unity raises for the Android back button, into window navigation.
 * Init must run first: it parents this object under the scene's WindowManager and enables Update,
 * which routes each press by the current window's ID.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using DebugTools;

public class InputAndroidBackNavigation : MonoBehaviour {
    /// <summary>
    /// Stays false until Init finds a WindowManager, so presses are ignored if Init was never
    /// called or found none.
    /// </summary>
    private bool Initialized = false;

    public InputAndroidBackNavigation() {}

    public void Init() {
        var findWindowManager = FindObjectOfType<WindowManager>();
        if (findWindowManager != null) {
            transform.SetParent(findWindowManager.transform);
            Initialized = true;
        } else {
            Debugger.LogWarning(
                "Window Manager object not found in scene. Back button in Android won't be captured.");
        }
    }

    private void Update() {
        if (!Initialized) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            switch (Singleton<WindowManager>.Instance.CurrentWindow.WindowId) {
                // Presses on the ads loader window are swallowed.
                case WindowId.AdsLoader:
                {
                    break;
                }
                case WindowId.Main:
                {
                    // With no popup open, the main window asks to confirm exit through a yes/no
                    // popup in the AndroidExitApp context; otherwise it calls Back.
                    if (Singleton<WindowManager>.Instance.CurrentPopup == null) {
                        Singleton<WindowManager>.Instance.NavigateTo(WindowId.YesOrNoPopup,
                            new WindowViewConfiguration(WindowContext.AndroidExitApp,
                                new List<object> {
                                    Localization.Get("EXITGAMEPOPUPTITLE"), Localization.Get("EXITGAMEPOPUPMESSAGE"),
                                    Localization.Get("YES"), Localization.Get("NO")
                                }));
                    } else {
                        Singleton<WindowManager>.Instance.Back();
                    }

                    break;
                }
                case WindowId.MatchGUI:
                {
                    // During a match a press pauses play instead of navigating.
                    if (Singleton<GameManager>.IsInstanceValid) {
                        Singleton<GameManager>.Instance.PauseGamePlay();
                    }

                    break;
                }
                default:
                {
                    // Every other window treats the press as an ordinary back step.
                    Singleton<WindowManager>.Instance.Back();
                    break;
                }
            }
        }
    }
}
