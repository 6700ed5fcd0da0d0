/*
 * Lists every tournament in the save slot as a cup entry in a horizontal scroll view. Start
 * creates the element list and builds one prefab per tournament, binding its CompetitionElement
 * and CompetitionButton to that tournament's index, then scrolls to the left edge. Whenever the
 * window comes to the foreground, it refreshes the player info panel if one is assigned and
 * re-applies each element's competition data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ElmeNex.Core.Utils;

public class TournamentWindow : WindowLogic {
	public GameObject leaguePrefab;
	public ScrollRect scrollRect; //sudo select this element in inspector
	// this reference will be the parent of every LeagueItem "printed" on the scrollrect
	public GameObject content;

	[SerializeField] private GUIPlayerInfo guiPlayerInfo;

	private List<CompetitionElement> competitionElements;

	private void Start () {
		competitionElements = new List<CompetitionElement> (Singleton<Blackboard>.Instance.slot.Tournaments.Count);
		Populate ();
	}

	private void Populate () {
		content.transform.DestroyChildren ();
		for (int i = 0; i < Singleton<Blackboard>.Instance.slot.Tournaments.Count; i++) {
			GameObject g = Instantiate ( leaguePrefab );
			g.transform.SetParent ( content.transform );
            g.transform.localScale = Vector3.one;
			// Elements are added in tournament order, so competitionElements[i] always matches the
			// index that Refresh receives.
			competitionElements.Add ( g.GetComponent<CompetitionElement> () );
			competitionElements[i].SetCompetition ( CompetitionType.Cup, i );
			g.GetComponent<CompetitionButton> ().Init ( CompetitionType.Cup, i );
		}
		scrollRect.horizontalNormalizedPosition = 0;
	}

	protected override void WindowOnForeground(Window window) {
		if (guiPlayerInfo != null) {
			guiPlayerInfo.RefreshInformation();
		}
		for ( int i = 0; i < competitionElements.Count; i++ ) {
			Refresh ( i );
		}
	}

	public void Refresh ( int index ) {
		competitionElements[index].SetCompetition ( CompetitionType.Cup, index );
	}
}
