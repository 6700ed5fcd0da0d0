/*
 * Runs once when Start fires and reads the game mode from the shared Blackboard singleton. For
 * survival, league and tournament, it also checks whether the saved slot's current run is active.
 * Active runs show progress, and inactive ones fall back to a plain mode title. Division mode
 * turns off the whole object instead of writing text.
 */
using UnityEngine;
using UnityEngine.UI;
using ElmeNex.Core.Utils;
using DebugTools;

public class TitleFiller : MonoBehaviour {
    /// <summary>
    /// Must be assigned in the inspector. When it is null, no heading is written and the object
    /// stays active, even in division mode.
    /// </summary>
    public Text text;

    void Start() {
        SetTitleLabel();
    }

    private void SetTitleLabel() {
        if (text == null) {
            Debugger.LogWarning("Text not set. Skipping.");
            return;
        }

        if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Survival) {
            if (Singleton<Blackboard>.Instance.slot.CurrentSurvival.Active) {
                int round = Singleton<Blackboard>.Instance.slot.CurrentSurvival.Round;
                // Round is zero-based, so a stored round of 0 is shown as ROUND 1.
                text.text = Localization.Get("ROUND") + " " + (round + 1);
            } else {
                text.text = Localization.Get("Survival");
            }
        } else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.League) {
            if (Singleton<Blackboard>.Instance.slot.CurrentLeague.Active) {
                League league = Singleton<Blackboard>.Instance.slot.CurrentLeague;
                // CurrentStage is zero-based and the total is the stage count, so index 2 in a
                // five-stage league reads MATCHDAY 3 / 5.
                text.text = Localization.Get("MATCHDAY") + " " + (league.CurrentStage + 1) + " / " + league.Stages.Count;
            } else {
                text.text = Localization.Get("League");
            }
        } else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Tournament) {
            if (Singleton<Blackboard>.Instance.slot.CurrentTournament.Active) {
                switch (Singleton<Blackboard>.Instance.slot.CurrentTournament.CurrentPhase) {
                    case Phase.GroupStage:
                        text.text = Localization.Get("GROUPSTAGE");
                        break;
                    case Phase.RoundOf16:
                        text.text = Localization.Get("ROUNDOF16");
                        break;
                    case Phase.QuarterFinal:
                        text.text = Localization.Get("QUARTER");
                        break;
                    case Phase.SemiFinal:
                        text.text = Localization.Get("SEMIFINAL");
                        break;
                    case Phase.Final:
                        text.text = Localization.Get("FINAL");
                        break;
                    // Any phase not listed above uses the upper-case CUP key, which is separate
                    // from the Cup key used when no tournament is active.
                    default:
                        text.text = Localization.Get("CUP");
                        break;
                }
            } else {
                text.text = Localization.Get("Cup");
            }
        } else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.TeamChallenge) {
            text.text = Localization.Get("TEAM_CHALLENGE");
        } else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Events) {
            text.text = Localization.Get("Event");
        } else if (Singleton<Blackboard>.Instance.gameMode == Blackboard.GameMode.Division) {
            // Deactivates this whole GameObject and its children rather than clearing the label,
            // which keeps whatever text it already had.
            gameObject.SetActive(false);
        } else {
            // Every other mode value falls back to the friendly title.
            text.text = Localization.Get("Friendly");
        }
    }
}
