/*
 * Shows the current league's standings as one instantiated row per classification entry, rebuilt
 * each time the window is about to show. It also picks the next window: the prize screen once the
 * league or tournament has finished, otherwise match players.
 */
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;

public class LeagueTable : WindowLogic {
			public GameObject leagueContentPrefab;
			public ScrollRect scrollRect;
			public GameObject content;

			protected override void WindowPreShow(Window window, bool forward) {
					UpdateLeagueTable ();
					(this.Window.WindowViewConfigurator as LeagueTableViewConfigurator).ConfigureNavigationButtons(Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow);
			}

			public void UpdateLeagueTable(){
					// Old rows are destroyed first, so an inactive or empty league leaves an empty
					// table rather than stale rows.
					foreach (Transform child in content.transform) {
							Destroy(child.gameObject);
					}

					if(!Singleton<Blackboard>.Instance.slot.CurrentLeague.Active){
							return;
					}

					if (Singleton<Blackboard>.Instance.slot.CurrentLeague.Clasification.Count == 0) {
					   	return;
					}

					for (int i = 0; i < Singleton<Blackboard>.Instance.slot.CurrentLeague.Clasification.Count; i++) {
							GameObject league = Instantiate(leagueContentPrefab);
							league.transform.SetParent(content.transform);
							league.transform.localScale = Vector3.one;
							league.GetComponent<LeagueTableContentFiller>().SetLeagueTableContent(i);
					}
			}

		public void GoToNext(){
				if(MustGoToPrize()){
						Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
				}else{
						Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
				}
		}

		private bool MustGoToPrize(){
				// A league counts as finished when CurrentStage has reached Stages.Count, e.g.
				// stage 18 of 18 stages; a tournament counts as finished at Phase.Ended. Either
				// one sends the player to Prize.
				return (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active
						&& Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage 
						== Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count) ||
						(Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended);
		}

}
