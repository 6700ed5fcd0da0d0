using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;

public class TournamentPreviousLeaguePanel : MonoBehaviour 
{
	public TournamentPreviousLeaguePanel()
	{
	}

	void Start()
	{	
		Blackboard.Instance.competitionManager.OnTournamentSimulated +=UpdateTournamentPreviousLeagueTable;
	}
	
	void UpdateTournamentPreviousLeagueTable()
	{
        Debugger.LogDebug (" *** UpdateTournamentPreviousLeagueTable() implementation here");
    }

	
	void OnDestroy()
	{
        if (Blackboard.IsInstanceValid) {
			Blackboard.Instance.competitionManager.OnTournamentSimulated -=UpdateTournamentPreviousLeagueTable;
        }
	}
}
