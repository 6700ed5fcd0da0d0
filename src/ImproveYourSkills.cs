/*
 * Offers two ways out of the popup. Improve clears the slot's count of consecutive lost matches
 * and goes back. Play sets a flag so that, once the popup is hidden, the match is started from the
 * PlayerConfiguration window underneath.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class ImproveYourSkills : WindowLogic
{
	public ImproveYourSkills()
	{
	}

	public void Improve()
	{
		Singleton<Blackboard>.Instance.slot.ContinousLosedMatches = 0;
		Singleton<WindowManager>.Instance.Back(true);
	}

	public void Play()
	{
		this.exit = true;
		Singleton<WindowManager>.Instance.Back(true);
	}

	protected override void WindowHidden(Window window)
	{
		if (this.exit)
		{
			// After Back, CurrentWindow is the window under this popup, and it must be a
			// PlayerConfiguration because the as-cast result is used without a null check.
			PlayerConfiguration playerConfiguration = Singleton<WindowManager>.Instance.CurrentWindow.WindowLogic as PlayerConfiguration;
			playerConfiguration.StartTheMatch();
		}
	}

	private bool exit;
}
