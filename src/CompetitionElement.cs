/*
 * Fills one competition card, either a league or a cup, from the current save slot on the
 * Blackboard. It sets the localized name, the team count, the prize formatted for the Blackboard's
 * culture, a champion mark when the entry was won, and a logo sprite loaded from Resources with a
 * lock overlay while the entry is locked. SetCompetition picks the league or cup path, and each
 * path reads the same index from its own list, so index must be valid for Leagues or Tournaments
 * respectively.
 */
using System.Globalization;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
using UnityEngine;

public class CompetitionElement : MonoBehaviour {

	public Text name;
	public Text teams;
	public Text reward;
	public Image champion;
	public Image locked;
	public Image logo;
	
	public void SetCompetition(CompetitionType competition, int index){
		switch (competition) {
			case CompetitionType.League:
				GenerateLeagueView (index);
				break;
			case CompetitionType.Cup:
				GenerateCupView (index);
				break;
		}
	}

	public void GenerateLeagueView(int index){
		name.text = Localization.Get(Singleton<Blackboard>.Instance.slot.Leagues[index].name);
		// Team count comes from the match count by integer division: 18 matches gives 18/2+1 = 10
		// teams, and 19 matches also gives 10.
		int teamsInLeague = Singleton<Blackboard>.Instance.slot.Leagues[index].matches/2+1;
		teams.text = teamsInLeague + " " + Localization.Get("teams");
		reward.text = Singleton<Blackboard>.Instance.slot.Leagues[index].prize.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
		champion.gameObject.SetActive(Singleton<Blackboard>.Instance.slot.Leagues[index].won);
		string resource;
		// Locked art needs both conditions. With UserLevel 2, index 2 with its locked flag set
		// shows as locked, while index 1 is unlocked even if flagged. Sprite names are 1-based, so
		// index 0 loads Cups/Liga_1.
		if (Singleton<Blackboard>.Instance.slot.UserLevel <= index && Singleton<Blackboard> .Instance.slot.Leagues[index].locked) {
			locked.gameObject.SetActive(true);
			resource = "Cups/Liga_Locked_" + (index+1);
		}
		else{
			locked.gameObject.SetActive(false);
			resource = "Cups/Liga_" + (index+1);
		}
		logo.sprite = Resources.Load<Sprite> (resource);
	}

	public void GenerateCupView(int index){
		name.text = Localization.Get(Singleton<Blackboard>.Instance.slot.Tournaments[index].name);
		int teamsInLeague = Singleton<Blackboard>.Instance.slot.Tournaments[index].matches;
		teams.text = teamsInLeague + " " + Localization.Get("teams");
		reward.text = Singleton<Blackboard>.Instance.slot.Tournaments[index].prize.ToString("N0", CultureInfo.CreateSpecificCulture(Singleton<Blackboard>.Instance.SpecificCulture()));
		champion.gameObject.SetActive(Singleton<Blackboard>.Instance.slot.Tournaments[index].won);
		string resource;
		if (Singleton<Blackboard>.Instance.slot.UserLevel <= index && Singleton<Blackboard> .Instance.slot.Tournaments[index].locked ) {
			locked.gameObject.SetActive(true);
			resource = "Cups/Copa_Locked_" + (index + 1); 
		}
		else{
			locked.gameObject.SetActive(false);
			resource = "Cups/Copa_" + (index + 1);
		}
		logo.sprite = Resources.Load<Sprite> (resource);
	}
}
