using UnityEngine;
using ElmeNex.Core.Utils;

public class RankingCupButtonActivator : MonoBehaviour 
{
	public GameObject RankingCupButton;
	void OnEnable()
	{
		bool tournamentsCompleted = Blackboard.Instance.slot.CurrentTournament.Groups.Count > 0 && Blackboard.Instance.slot.CurrentTournament.Groups [0] != null && Blackboard.Instance.slot.CurrentTournament.Groups [0].CurrentStage > 0 && Blackboard.Instance.slot.CurrentTournament.Groups [0].teamDataInTheCurrentLeague != null && Blackboard.Instance.slot.CurrentTournament.Groups [0].teamDataInTheCurrentLeague.Count != 0;
		bool isTournamentMode = Blackboard.Instance.gameMode == Blackboard.GameMode.Tournament && Blackboard.Instance.slot.CurrentTournament.Active;

		this.RankingCupButton.SetActive (isTournamentMode && tournamentsCompleted);
	}
}
