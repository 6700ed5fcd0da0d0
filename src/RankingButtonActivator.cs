using UnityEngine;
using ElmeNex.Core.Utils;

public class RankingButtonActivator : MonoBehaviour 
{
	public GameObject RankingLeagueButton;
	void OnEnable()
	{
		this.RankingLeagueButton.SetActive(Blackboard.Instance.gameMode == Blackboard.GameMode.League && Blackboard.Instance.slot.CurrentLeague.Active && Blackboard.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague.Count != 0);
	}
}
