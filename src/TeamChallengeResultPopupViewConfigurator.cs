using UnityEngine;
using UnityEngine.UI;

public class TeamChallengeResultPopupViewConfigurator : WindowViewConfigurator
{
    [SerializeField]
    private Text stepText;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private Text buttonText;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        stepText.text = configuration.parameters[0] as string;
        titleText.text = configuration.parameters[1] as string;
        descriptionText.text = configuration.parameters[2] as string;
        buttonText.text = configuration.parameters[3] as string;
    }
}
