/*
 * Shows the group stage of the current tournament. It finds the group holding the player's team,
 * puts the two matches of that group's last completed stage into four fixed slots, and rebuilds
 * the standings list. Before each show it also sets back/next from whether the window can return.
 * GoToNext opens the prize window once the league has played all its stages or the tournament has
 * ended; otherwise it opens match players.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ElmeNex.Core.Utils;

public class TournamentPreviousLeague : WindowLogic {
	public GameObject leagueContentPrefab;
	public ScrollRect scrollRect; //sudo select this element in inspector
	// this reference will be the parent of every LeagueItem "printed" on the scrollrect
	public GameObject content;
	public List<Image> teamEmblem = new List<Image> ();
	public List<Text> teamName = new List<Text> ();
	public List<Text> teamScore = new List<Text> ();

	protected override void WindowPreShow ( Window window, bool forward ) {
		UpdateTournamentGroupResults ();

		(Window.WindowViewConfigurator as TournamentPreviousLeagueViewConfigurator).ConfigureNavigationButtons(Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow);
	}

	private void UpdateTournamentGroupResults() {
		List<Match> historicRound = new List<Match> ();
		List<TeamModel> classification = new List<TeamModel> ();
		// Index of the group containing the player's team. The lookup after the loop expects one
		// to have been found.
		int temporalGroup = -1;
		for ( int i = 0; i < Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups.Count; i++ ) {
			if ( Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].Clasification.ContainsKey ( Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID ) ) {
				classification = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[i].GetClasificationOrder ();
				temporalGroup = i;
				break;
			}
		}
		// CurrentStage - 1 selects the most recent stage; for example, CurrentStage 3 reads stage
		// 2. That stage must hold at least two matches to fill the four slots.
		historicRound = Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[temporalGroup].GetStage( Singleton<Blackboard>.Instance.slot.CurrentTournament.Groups[temporalGroup].CurrentStage - 1 );

		// Slots 0 and 1 are the local and visitor sides of the first match, and slots 2 and 3 are
		// those of the second match.
		teamEmblem[0].sprite = (Sprite)Resources.Load ( historicRound[0].Local.EmblemFlat.ResourcePath, typeof ( Sprite ) );
		teamName[0].text = historicRound[0].Local.Name;
		// A negative score means the match has no result yet, so the label is left empty.
		teamScore[0].text = historicRound[0].ScoreLocal >= 0 ? historicRound[0].ScoreLocal.ToString () : string.Empty;
		
		teamEmblem[1].sprite = (Sprite)Resources.Load ( historicRound[0].Visitor.EmblemFlat.ResourcePath, typeof ( Sprite ) );
		teamName[1].text = historicRound[0].Visitor.Name;
		teamScore[1].text = historicRound[0].ScoreVisitor >= 0 ? historicRound[0].ScoreVisitor.ToString () : string.Empty;
		
		teamEmblem[2].sprite = (Sprite)Resources.Load ( historicRound[1].Local.EmblemFlat.ResourcePath, typeof ( Sprite ) );
		teamName[2].text = historicRound[1].Local.Name;
		teamScore[2].text = historicRound[1].ScoreLocal >= 0 ? historicRound[1].ScoreLocal.ToString () : string.Empty;

		teamEmblem[3].sprite = (Sprite)Resources.Load ( historicRound[1].Visitor.EmblemFlat.ResourcePath, typeof ( Sprite ) );
		teamName[3].text = historicRound[1].Visitor.Name;
		teamScore[3].text = historicRound[1].ScoreVisitor >= 0 ? historicRound[1].ScoreVisitor.ToString () : string.Empty;

		// Destroy takes effect at the end of the frame, so the old rows still exist while the new
		// ones are being added.
		foreach ( Transform child in content.transform ) {
			Destroy ( child.gameObject );
		}
		for ( int i = 0; i < classification.Count; i++ ) {
			GameObject g = Instantiate ( leagueContentPrefab );
			g.transform.SetParent ( content.transform );
			g.transform.localScale = Vector3.one;
			// Each row receives only its position i, and there is one row per team in the
			// classification.
			g.GetComponent<LeagueTableContentFiller> ().SetCupTableContent ( i );
		}
	}

	public void GoToNext() {
		if (MustGoToPrize()) {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.Prize);
		} else {
			Singleton<WindowManager>.Instance.NavigateTo(WindowId.MatchPlayers);
		}
	}

	/// <summary>
	/// For example, a league with 5 stages and CurrentStage 5 counts as finished. Either condition
	/// on its own is enough to send the player to the prize.
	/// </summary>
	private bool MustGoToPrize() {
		return (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && 
			Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count) ||
		(Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && 
			Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended);
	}
}
