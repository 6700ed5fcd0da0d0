/*
 * Base class for behaviours that adjust a Window's view. SetConfiguration stores the given
 * configuration and passes it to DynamicConfigure. Terminate may stop coroutines and invokes, and
 * it always clears the stored configuration. StaticConfigure takes no configuration and does
 * nothing by default.
 */
using DebugTools;
using UnityEngine;

public abstract class WindowViewConfigurator : MonoBehaviour {
    public Window Window { get; private set; }
    public WindowViewConfiguration Configuration { get; private set; }

    internal void Init(Window window) {
        this.Window = window;
    }

    internal void Terminate(Window window) {
        if (WindowManagerSettingsManager.Settings.stopAllCoroutines) {
            Debugger.LogInfo("Stopping all coroutines.");
            StopAllCoroutines();
        }

        if (WindowManagerSettingsManager.Settings.cancelAllInvokes) {
            Debugger.LogInfo("Cancelling all invokes.");
            CancelInvoke();
        }

        // Clearing the configuration keeps a terminated view from holding an old configuration;
        // Window keeps its value.
        Configuration = null;
    }

    internal void SetConfiguration(WindowViewConfiguration configuration) {
        Configuration = configuration;
        DynamicConfigure(configuration);
    }

    protected virtual void DynamicConfigure(WindowViewConfiguration configuration) { }
    protected internal virtual void StaticConfigure() { }
}
