/*
 * Hides the play button when the WindowHistory entry at index 1 is League or Tournament, and shows
 * it otherwise.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class PlayerConfigurationViewConfigurator : WindowViewConfigurator
{

	public GameObject playButton;

	protected internal override void StaticConfigure()
	{
        var isLeagueOrTournament = 
            WindowManager.Instance.WindowHistory [1] == WindowId.League ||
                Singleton<WindowManager>.Instance.WindowHistory [1] == WindowId.Tournament;
        
        playButton.SetActive (!isLeagueOrTournament);
	}
}
