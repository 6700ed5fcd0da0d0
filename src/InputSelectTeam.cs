/*
 * Button action that steps the player's or opponent's team forward or back, using sorted or
 * unsorted order, within the listed divisions.
 */
using ElmeNex.Core.Utils;

public class InputSelectTeam : GUIInput {
    public bool sorted;
    public bool opponent;
    public bool next;
    public int[] Divisions = {1};

    public override void Action() {
        if (sorted) {
            Singleton<Blackboard>.Instance.SelectNextValidSortedTeam(opponent, next, Divisions);
        } else {
            Singleton<Blackboard>.Instance.SelectNextValidTeam(opponent, next, Divisions);
        }
    }
}
