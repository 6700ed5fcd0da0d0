/*
 * Window logic for an event lobby: it builds the view before showing, re-enables the selected
 * progression path once shown, and hides all paths before hiding.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class EventLobby : WindowLogic
{
    public EventLobbyViewConfigurator ViewConfigurator;

    private SagaEventProgression eventProgression;

    protected override void WindowPreShow(Window window, bool forward)
    {
        ViewConfigurator.setView();
    }

    protected override void WindowShown(Window window)
    {
        ViewConfigurator.EnablePath();
    }

    protected override void WindowPreHide(Window window, bool forward)
    {
        ViewConfigurator.HidePath();
    }

    public void Back()
    {
        Singleton<WindowManager>.Instance.Back(true);
    }
}
