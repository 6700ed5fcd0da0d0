using UnityEngine;
using ElmeNex.Core.Utils;
using DebugTools;

public class TournamentTablePanel : MonoBehaviour 
{
	public TournamentTablePanel()
	{
	}

	void Start()
	{	
		Blackboard.Instance.competitionManager.OnTournamentSimulated +=UpdateTournamentTable;
	}
	
	void UpdateTournamentTable()
	{
        Debugger.LogDebug (" *** UpdateTournamentTable() implementation here");
    }

	void OnDestroy()
	{
        if (Blackboard.IsInstanceValid) {
			Blackboard.Instance.competitionManager.OnTournamentSimulated -=UpdateTournamentTable;
        }
	}
}
