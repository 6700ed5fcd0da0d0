using ElmeNex.Core.Utils;

public class InputSelectPlayer : GUIInput {
    public bool opponent;
    public bool next; // Next (or prev)
    public bool editedPlayers; // Select only a character with edited players

    public override void Action() {
        Singleton<Blackboard>.Instance.SelectNextPlayer(opponent, next, editedPlayers);
    }
}
