/// <summary>
/// Holds one string per body part, facial feature, skin color and boots as public fields, with no
/// behavior.
/// </summary>
public class EditorPlayer
{
    public string head;
    public string hair;

    public string eyes;
    public string nose;
    public string mouth;
    public string beard;

    public string skinColor;

    public string boots;

    public string leftLeg;
    public string rightLeg;

    public string leftArm;
    public string rightArm;

    public string leftHand;
    public string rightHand;
}
