/*
 * A player's gender; its name is the value of the "Type" inventory tag.
 */
public enum GenderType
{
    Male = 0,
    Female
}
