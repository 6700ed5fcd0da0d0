/*
 * Lists every league of the save slot as a scrollable card with a competition button. Each time
 * the window comes to the foreground it re-applies every card's data, so lock and champion marks
 * follow the player's progress.
 */
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;

public class LeagueWindow : WindowLogic {
		public GameObject leaguePrefab;
		public ScrollRect scrollRect;
		public GameObject content;
		[SerializeField]
		private GUIPlayerInfo guiPlayerInfo;
		List<CompetitionElement> competitionElements;
		
		private void Start(){
				competitionElements = new List<CompetitionElement> (Singleton<Blackboard>.Instance.slot.Leagues.Count);
				Populate();

		}

		private void Populate(){
				content.transform.DestroyChildren();
				for(int i=0; i< Singleton<Blackboard>.Instance.slot.Leagues.Count;i++){
						GameObject league = Instantiate(leaguePrefab);
						league.transform.SetParent(content.transform);
						league.transform.localScale = Vector3.one;
						competitionElements.Add(league.GetComponent<CompetitionElement>());
						// Element i is the one just added only because Start creates the list
						// empty right before it calls Populate.
						competitionElements[i].SetCompetition(CompetitionType.League, i);
						league.GetComponent<CompetitionButton>().Init(CompetitionType.League, i);
				}
				// Scrolls back to the leftmost card after rebuilding.
				scrollRect.horizontalNormalizedPosition = 0f;
		}

		protected override void WindowOnForeground(Window window) {
				if(guiPlayerInfo != null){
						guiPlayerInfo.RefreshInformation(false);
				}
				for (int i = 0; i < competitionElements.Count; i++) {
						Refresh(i);
				}
		}

		public void Refresh(int index){
				competitionElements[index].SetCompetition(CompetitionType.League, index);
		}
}
