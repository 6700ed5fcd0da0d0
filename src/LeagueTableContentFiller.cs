/*
 * Fills one standings row with a team's position, points, matches played, goals and win, draw and
 * loss counts. SetLeagueTableContent reads the current league on the Blackboard, while
 * SetCupTableContent first finds the tournament group that holds the player's team and reads that
 * group instead. In both, index is the 0-based position in the group's sorted classification.
 * Points come from Clasification by team ID, and the other counts come from
 * teamDataInTheCurrentLeague by team ID and a key name. The player's team, matched by name, gets a
 * recoloured row with white text, and its position is sent to analytics.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;

public class LeagueTableContentFiller : MonoBehaviour {

	public Text position;
	public Text teamName;
	public Text played;
	public Text wins;
	public Text tie;
	public Text loses;
	public Text goalsScored;
	public Text goalsAgainst;
	public Text points;
	public Image background;

	public void SetLeagueTableContent(int index){
		TeamModel clasificationTeam = Singleton<Blackboard>.Instance.slot.CurrentLeague.GetClasificationOrder()[index];
			teamName.text = clasificationTeam.Name;
			position.text = (index+1).ToString();
		    // Clasification is keyed by team ID, so the sorted list supplies the ID that links a
		    // row to its points and per-team stats.
		    points.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.Clasification[clasificationTeam.ID].ToString();
			// Played is the league's CurrentStage, so every row shows the same number.
			played.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage.ToString();
			goalsScored.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[clasificationTeam.ID]["Favor"].ToString();
			goalsAgainst.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[clasificationTeam.ID]["Against"].ToString();
			loses.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[clasificationTeam.ID]["Lost"].ToString();
			tie.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[clasificationTeam.ID]["Draw"].ToString();
			wins.text = Singleton<Blackboard>.Instance.slot.CurrentLeague.teamDataInTheCurrentLeague[clasificationTeam.ID]["Won"].ToString();
		// Even indexes (positions 1, 3, 5 and so on) get the 243/255 grey and odd ones get white;
		// the player's row overrides this below.
		if(index%2 == 0){
			background.color = new Color(243f/255f,243f/255f,243f/255f) ;
		}else{
			background.color = Color.white;
		}

		if(Singleton<Blackboard>.Instance.slot.CurrentLeague.PlayerTeam.Name == clasificationTeam.Name){
				background.color = new Color(2f/255f,75f/255f,149f/255f) ;
				teamName.color = Color.white;
				position.color = Color.white;
				points.color = Color.white;
				played.color = Color.white;
				goalsScored.color = Color.white;
				goalsAgainst.color = Color.white;
				loses.color = Color.white;
				tie.color = Color.white;
				wins.color = Color.white;
				// Reports the 0-based index, so first place is sent as 0.
				Singleton<SingletonAnalyticsManager>.Instance.RankingLeague(index);
		}
			
	}

	public void SetCupTableContent(int index){
			League _groupPlayerTeamIsIn = new League();
			List<TeamModel> _clasification = new List<TeamModel>();
			Dictionary <string, int> _clasificationWithNumberPoints = new Dictionary<string, int>();

			// Takes the first group whose points table contains the player's team ID. The player's
			// team must be in some group, and index must be below that group's team count, since
			// otherwise the lists stay empty.
			for(int i=0; i< Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count;i++){
					if(Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].Clasification.ContainsKey(Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID)){
								_groupPlayerTeamIsIn = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i];
								_clasification = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].GetClasificationOrder();
								_clasificationWithNumberPoints = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].Clasification;
								break;
					}
			}
			teamName.text = _clasification[index].Name;
			position.text = (index+1).ToString();
			points.text = _clasificationWithNumberPoints[_clasification[index].ID].ToString();
			if(_clasification[index].Name == Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.Name){
					// Only the player's row is recoloured here; other rows keep the colours of the
					// instantiated prefab.
					background.color = new Color(91f/255f, 112f/255f, 221f/255f);
					teamName.color = Color.white;
					position.color = Color.white;
					points.color = Color.white;
					played.color = Color.white;
					goalsScored.color = Color.white;
					goalsAgainst.color = Color.white;
					loses.color = Color.white;
					tie.color = Color.white;
					wins.color = Color.white;
					Singleton<SingletonAnalyticsManager>.Instance.DesignRankingCupPreLeague(index);
			}
			played.text = _groupPlayerTeamIsIn.CurrentStage.ToString();
			goalsScored.text = _groupPlayerTeamIsIn.teamDataInTheCurrentLeague[_clasification[index].ID]["Favor"].ToString();
			goalsAgainst.text = _groupPlayerTeamIsIn.teamDataInTheCurrentLeague[_clasification[index].ID]["Against"].ToString();
			loses.text = _groupPlayerTeamIsIn.teamDataInTheCurrentLeague[_clasification[index].ID]["Lost"].ToString();
			tie.text = _groupPlayerTeamIsIn.teamDataInTheCurrentLeague[_clasification[index].ID]["Draw"].ToString();
			wins.text = _groupPlayerTeamIsIn.teamDataInTheCurrentLeague[_clasification[index].ID]["Won"].ToString();
			}
}
