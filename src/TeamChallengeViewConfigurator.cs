/*
 * Fills the team grid once during static configuration. Every division-1 database team gets one
 * prefab instance, ordered from highest Quality down.
 */
using System.Linq;
using ElmeNex.Core.Utils;

using UnityEngine;


public class TeamChallengeViewConfigurator : WindowViewConfigurator {
	[SerializeField] private RectTransform grid;
    [SerializeField] private GameObject teamPrefab;

	protected internal override void StaticConfigure()
	{
		SetValidTeams();
	}

	private void SetValidTeams() {
		//sort teams by quality in first division
		var validTeams = Singleton<HeadSoccerDatabaseManager>.Instance.HeadSoccerDatabase.Teams.Where(t => t.Division == 1).OrderByDescending(t => t.Quality);
		foreach (TeamModel team in validTeams) {
			GameObject go = Instantiate(teamPrefab);
			go.transform.SetParent(grid);
            // SetParent keeps the world scale by default, so the local scale is reset to match the
            // grid.
            go.transform.localScale = Vector3.one;
			go.GetComponent<ChallengeTeamSelector>().SetView(team);
		}
	}
}
