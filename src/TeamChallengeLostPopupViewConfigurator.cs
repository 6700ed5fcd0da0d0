using UnityEngine;
using UnityEngine.UI;

public class TeamChallengeLostPopupViewConfigurator : WindowViewConfigurator
{
    [SerializeField]
    private Text stepText;

    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private Text exitButtonText;

    [SerializeField]
    private Text purchaseButtonText;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        stepText.text = configuration.parameters[0] as string;
        titleText.text = configuration.parameters[1] as string;
        descriptionText.text = configuration.parameters[2] as string;
        exitButtonText.text = configuration.parameters[3] as string;
        purchaseButtonText.text = ((int)(configuration.parameters[4])).ToString();
    }
}
