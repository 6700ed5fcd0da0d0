/*
 * The kinds of an event reward, as the event data names them (RewardEditorModel.getType()).
 */
public static class RewardType
{
    public const string COINS = "coin";
    public const string SKILLS = "skill";
    public const string POWER_UPS = "power";
    public const string ELEMENT_EDITOR = "elementEditor";
}
