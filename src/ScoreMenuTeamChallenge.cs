/*
 * Before the team challenge score window shows, builds the score strings from the Blackboard and
 * hands them to the window's view configurator. A player score of -1 marks a match that has not
 * been played yet, and it is shown as "-". GoToPrize opens the prize window.
 */
using System.Collections.Generic;

using ElmeNex.Core.Utils;


public class ScoreMenuTeamChallenge : WindowLogic {
	protected override void WindowPreShow(Window window, bool forward)
	{
		List<object> parameters = new List<object>();
        // If the first match is unplayed, the list ends with four dashes. If it is played, it ends
        // with six entries, and the configurator reads only the first four.
        if (Singleton<Blackboard>.Instance.challengeMatch1PlayerScore != -1)
        {
        	parameters.Add(Singleton<Blackboard>.Instance.challengeMatch1PlayerScore.ToString());
        	parameters.Add(Singleton<Blackboard>.Instance.challengeMatch1CpuScore.ToString());

        	if (Singleton<Blackboard>.Instance.challengeMatch2PlayerScore != -1)
        	{
        		parameters.Add(Singleton<Blackboard>.Instance.challengeMatch2PlayerScore.ToString());
        		parameters.Add(Singleton<Blackboard>.Instance.challengeMatch2CpuScore.ToString());
        	}
        	else
        	{
        		parameters.Add("-");
        		parameters.Add("-");
        	}
        }
        else

        {	
        	parameters.Add("-");
        	parameters.Add("-");
        }
        parameters.Add("-");
        parameters.Add("-");

        window.WindowViewConfigurator.SetConfiguration(new WindowViewConfiguration(parameters));
	}

	public void GoToPrize()
	{
		Singleton<WindowManager>.Instance.NavigateTo(WindowId.PrizeTeamChallenge);
	}
}
