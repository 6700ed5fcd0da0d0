/*
 * Runs the internet connection check, then navigates straight to the main window.
 */
using ElmeNex.Core.Utils;

public class ButtonPlay : GUIInput
{
    public override void Action()
    {
        Singleton<InternetManager>.Instance.CheckInternetConnectionAsync();
        Singleton<WindowManager>.Instance.NavigateTo(WindowId.Main, null);
    }
}
