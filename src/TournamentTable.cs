/*
 * Draws the current tournament's knockout bracket: four quarter-final slots, two semi-final slots
 * and one final slot, each holding two team rows found by child name. Start subscribes
 * UpdateTournamentGroupTable to the competition manager's tournament-simulated event and draws
 * once; OnDestroy unsubscribes. Slots for the round being played come from CurrentMatchesInRound,
 * and finished rounds come from Historic (index 2 for quarters, 3 for semis, 4 for the final).
 * Rounds not yet drawn show winner placeholder labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using ElmeNex.Core.Utils;
using System.Globalization;


public class TournamentTable : WindowLogic {
	public Text money;
	public Text cupLabel;

	/// <summary>
	/// Child names of the two team rows inside each slot. The first row is always the local side
	/// and the second the visitor.
	/// </summary>
	private readonly string[] teamNames = { "Cup Team 1 Score", "Cup Team 2 Score" };
	private const int quarterMatches = 4;
	private const int semifinalMatches = 2;

	public Transform quarter1,quarter2,quarter3,quarter4;
	public Transform semi1,semi2;
	public Transform final;

	protected override void WindowPreShow(Window window, bool forward) {
		(Window.WindowViewConfigurator as TournamentTableViewConfigurator).ConfigureNavigationButtons(Singleton<WindowManager>.Instance.CurrentWindow.CanReturnToPreviousWindow);
	}

	private void Start () {
		Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated += UpdateTournamentGroupTable;
		UpdateTournamentGroupTable();
	}

	/// <summary>
	/// Shows a score only when both sides are non-negative, otherwise "-". The player's team is
	/// drawn black with a white outline. A losing side gets half-transparent black text with
	/// outlines disabled; for example, local 1 against visitor 2 dims the local row. Draws and
	/// unplayed matches (-1 vs -1) leave the row's current colors unchanged.
	/// </summary>
	private void SetTeamData(Transform t, bool local, Match matchComparer) {
		TeamModel team = local ? matchComparer.Local : matchComparer.Visitor;
		Image emblem = t.Find("Image - Emblem").GetComponent<Image>();
		Text teamName = t.Find("Text - Team Name").GetComponent<Text>();
		Text score = t.Find("Text - Score").GetComponent<Text>();
		emblem.color = Color.white;
		emblem.sprite = Resources.Load<Sprite>(team.EmblemFlat.ResourcePath);
		teamName.text = team.Name;
		score.text = (matchComparer.ScoreLocal >= 0 && matchComparer.ScoreVisitor >= 0) ? (local ? matchComparer.ScoreLocal.ToString() : matchComparer.ScoreVisitor.ToString()) : "-";
		if(Singleton<Blackboard>.Instance.slot.CurrentTournament.PlayerTeam.ID == team.ID) {
			teamName.color = Color.black;
			teamName.gameObject.GetComponent<Outline>().effectColor = Color.white;
			score.color = Color.black;
			score.gameObject.GetComponent<Outline>().effectColor = Color.white;
		} else if((local && matchComparer.ScoreLocal < matchComparer.ScoreVisitor) || (!local && matchComparer.ScoreLocal > matchComparer.ScoreVisitor)) {
			teamName.color = new Color(0f, 0f, 0f, 0.5f);
			teamName.gameObject.GetComponent<Outline>().enabled = false;
			score.color = new Color(0f, 0f, 0f, 0.5f);
			score.gameObject.GetComponent<Outline>().enabled = false;
		}
	}

	public void UpdateTournamentGroupTable () {
		// Nothing is drawn while no tournament is active, and that includes the first call from
		// Start.
		if(!Singleton<Blackboard>.Instance.slot.CurrentTournament.Active) {
			return;
		}

		cupLabel.text = Localization.Get( Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament].name );
		Debug.Log("Hearing event in " + Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase);
		// The final rows begin as placeholders. They are overwritten only in the Final phase once
		// its round has matches, or after the tournament has ended.
		final.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERSF1");
		final.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERSF2");
		
		// During the quarter-finals, slots 1 to 4 take live matches 0 to 3, and the semis show
		// "winner of" placeholders.
		if (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.QuarterFinal) {
			for(int i=0; i<quarterMatches; i++) {
				Transform t;
				switch(i) {
					case 0:
						t = quarter1;
					break;
					case 1:
						t = quarter2;
					break;
					case 2:
						t = quarter3;
					break;
					default:
						t = quarter4;
					break;
				}
				foreach (string oneName in teamNames) {
					// Equals(teamNames[0]) makes the first row the local team and the second row
					// the visitor.
					SetTeamData(t.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[i]);
				}
			}

			semi1.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF1");
			semi1.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF2");
			semi2.Find("Cup Team 1 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF3");
			semi2.Find("Cup Team 2 Score").Find("Text - Team Name").GetComponent<Text>().text = Localization.Get("WINNERQF4");
		} else {
			for(int i=0;i<quarterMatches;i++) {
				Transform t;
				switch(i) {
					case 0:
						t = quarter1;
					break;
					case 1:
						t = quarter2;
					break;
					case 2:
						t = quarter3;
					break;
					default:
						t = quarter4;
					break;
				}
				foreach(string oneName in teamNames) {
					// Once the quarters are over, they are redrawn from the stored quarter-final
					// round, Historic[2], in the same slot order.
					SetTeamData(t.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[2][i]);
				}
			}

			// During the semis, the live round has two matches, which map to semi1 and semi2.
			if(Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.SemiFinal) {
				for(int i=0; i<semifinalMatches; i++) {
					Transform t;
					switch(i) {
						case 0:
							t = semi1;
						break;
						default:
							t = semi2;
						break;
					}
					foreach(string oneName in teamNames) {
						SetTeamData(t.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[i]);
					}
				}
			} else {
				for(int i=0;i<semifinalMatches;i++) {
					Transform t;
					switch(i) {
						case 0:
							t = semi1;
						break;
						default:
							t = semi2;
						break;
					}
					foreach(string oneName in teamNames) {
						// Once the semis are over, they come from Historic[3].
						SetTeamData(t.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[3][i]);
					}
				}

				// The count check keeps the placeholders until the final match exists.
				if(Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Final && Singleton<Blackboard>.Instance.slot.CurrentTournament.GetRound(Phase.Final).Count > 0) {
					foreach(string oneName in teamNames) {
						SetTeamData(final.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentMatchesInRound[0]);
					}
				} else if(Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended) {
					foreach(string oneName in teamNames) {
						SetTeamData(final.Find(oneName), oneName.Equals(teamNames[0]), Singleton<Blackboard>.Instance.slot.CurrentTournament.Historic[4][0]);
					}
				}
			}
		}
		// N0 formats the prize with grouping and no decimals in the Blackboard's culture; for
		// example, 25000 becomes 25,000 in an English culture.
		TournamentModel tournamentModel = Singleton<Blackboard>.Instance.slot.Tournaments[Singleton<Blackboard>.Instance.slot.SelectedTournament];
		money.text = tournamentModel.prize.ToString( "N0", CultureInfo.CreateSpecificCulture( Singleton<Blackboard>.Instance.SpecificCulture() ));
	}

	void OnDestroy()
	{
		// Unsubscribing is skipped when the Blackboard singleton is no longer valid.
		if (Singleton<Blackboard>.IsInstanceValid)
		{
			Singleton<Blackboard>.Instance.competitionManager.OnTournamentSimulated -= UpdateTournamentGroupTable;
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
	/// Uses the same test as the previous-league screen, so both screens route the player the same
	/// way.
	/// </summary>
	private bool MustGoToPrize() {
		return (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active && 
			Singleton<Blackboard>.Instance.slot.CurrentLeague.CurrentStage == Singleton<Blackboard>.Instance.slot.CurrentLeague.Stages.Count) ||
		(Singleton<Blackboard>.Instance.slot.CurrentTournament.Active && 
			Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase == Phase.Ended);
	}
}
