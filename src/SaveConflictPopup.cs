/*
 * Runs the save-conflict popup. The player picks save A (local) or B (remote); the pick is
 * highlighted and sent to analytics. Confirm passes the choice to the resolver held by the view
 * configurator and then goes back.
 */
using System;
using ElmeNex.Core.Utils;


public class SaveConflictPopup : WindowLogic
{
    public enum SaveGameSelection
    {
        None,
        A,
        B
    }

    /// <summary>
    /// Starts at None, so Confirm without a pick just closes the popup without choosing.
    /// </summary>
    private SaveGameSelection currentSelection;
    private SaveConflictPopupViewConfigurator viewConfigurator;

    public void SelectSaveGameA()
    {
        currentSelection = SaveGameSelection.A;
        viewConfigurator.SelectSaveGameA();
        Singleton<SingletonAnalyticsManager>.Instance.DesignCloudConflictSolved("Local");
    }

    public void SelectSaveGameB()
    {
        currentSelection = SaveGameSelection.B;
        viewConfigurator.SelectSaveGameB();
        Singleton<SingletonAnalyticsManager>.Instance.DesignCloudConflictSolved("Remote");
    }

    public void Confirm()
    {
        switch (currentSelection)
        {
            case SaveGameSelection.None:
                break;
            case SaveGameSelection.A:
                viewConfigurator.resolver.ChooseA();
                break;
            case SaveGameSelection.B:
                viewConfigurator.resolver.ChooseB();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        Singleton<WindowManager>.Instance.Back(true);
    }

    protected override void WindowPreShow(Window window, bool forward)
    {
        // Cached here because the select methods and Confirm use it, so they must not run before
        // the popup is shown.
        viewConfigurator = window.WindowViewConfigurator as SaveConflictPopupViewConfigurator;
    }

    protected override void WindowHidden(Window window)
    {
        var configurator = window.WindowViewConfigurator as SaveConflictPopupViewConfigurator;

        // When FromBack is set, a second Back runs after this popup hides.
        if (configurator.FromBack)
            Singleton<WindowManager>.Instance.Back(true);
    }
}
