/*
 * Pause popup where Continue and Exit both go back. When it is hidden, the exit flag decides
 * whether the game manager ends the match by button or resumes play.
 */
using ElmeNex.Core.Utils;

public class PausePopup : WindowLogic
{
	public PausePopup()
	{
	}

	protected override void WindowHidden(Window window)
	{
		if (this.exit)
		{
			Singleton<GameManager>.Instance.ExitByButton();
		}
		else
		{
			Singleton<GameManager>.Instance.UnPauseGamePlay();
		}
	}

	public void Continue()
	{
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void Exit()
	{
		this.exit = true;
		Singleton<WindowManager>.Instance.Back(true);
	}

	private bool exit;
}
