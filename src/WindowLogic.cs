/*
 * Base class for behaviours that react to a Window's lifecycle. Init stores the window and
 * subscribes the virtual hooks to its events, and Terminate removes those subscriptions again.
 * Depending on the global window manager settings, Terminate may also stop coroutines and cancel
 * pending invokes. Subclasses override only the hooks they need, and every default hook does
 * nothing.
 */
using DebugTools;
using UnityEngine;

public abstract class WindowLogic : MonoBehaviour {
    public Window Window { get; private set; }

    /// <summary>
    /// Call this once per window: a second call subscribes every hook again, and each event would
    /// then run its hook twice.
    /// </summary>
    public void Init(Window window) {
        this.Window = window;
        SubscribeToWindowEvents(window);
    }

    /// <summary>
    /// The handlers are removed from the window passed in, so it must be the same window given to
    /// Init. The Window property is not cleared here.
    /// </summary>
    public void Terminate(Window window) {
        if (WindowManagerSettingsManager.Settings.stopAllCoroutines) {
            Debugger.LogInfo("Stopping all coroutines.");
            StopAllCoroutines();
        }

        if (WindowManagerSettingsManager.Settings.cancelAllInvokes) {
            Debugger.LogInfo("Cancelling all invokes.");
            CancelInvoke();
        }

        UnsubscribeToWindowsEvents(window);
    }

    private void SubscribeToWindowEvents(Window window) {
        window.OnPreShowLogic += WindowPreShow;
        window.OnPreHideLogic += WindowPreHide;
        window.OnAnimationStartLogic += WindowAnimationStarted;
        window.OnAnimationEndLogic += WindowAnimationEnded;
        window.OnShowLogic += WindowShown;
        window.OnHideLogic += WindowHidden;
        window.OnVisibilityChangedLogic += VisibilityChanged;
    }

    private void UnsubscribeToWindowsEvents(Window window) {
        window.OnPreShowLogic -= WindowPreShow;
        window.OnPreHideLogic -= WindowPreHide;
        window.OnAnimationStartLogic -= WindowAnimationStarted;
        window.OnAnimationEndLogic -= WindowAnimationEnded;
        window.OnShowLogic -= WindowShown;
        window.OnHideLogic -= WindowHidden;
        window.OnVisibilityChangedLogic -= VisibilityChanged;
    }

    /// <summary>
    /// Only Foreground and Background are routed to hooks; any other visibility value is ignored.
    /// </summary>
    private void VisibilityChanged(Window window, Window.WindowVisibility visibility) {
        switch (visibility) {
            case Window.WindowVisibility.Foreground:
                WindowOnForeground(window);
                break;
            case Window.WindowVisibility.Background:
                WindowOnBackground(window);
                break;
        }
    }

    protected virtual void WindowPreShow(Window window, bool forward) {
    }

    protected virtual void WindowPreHide(Window window, bool forward) {
    }

    protected virtual void WindowAnimationStarted(Window window, GUIAnimationContext guiAnimationContext) {
    }

    protected virtual void WindowAnimationEnded(Window window, GUIAnimationContext guiAnimationContext) {
    }

    protected virtual void WindowShown(Window window) {
    }

    protected virtual void WindowHidden(Window window) {
    }

    protected virtual void WindowOnForeground(Window window) {
    }

    protected virtual void WindowOnBackground(Window window) {
    }
}
