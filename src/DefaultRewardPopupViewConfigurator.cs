/*
 * Fills the reward popup from its parameters. Indexes 0 and 1 are the title and message, index 2
 * is shown as "+amount", and index 3 is a Resources path for the image. DefaultRewardPopupLogic
 * reads the same list for the amount and currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultRewardPopupViewConfigurator : WindowViewConfigurator
{
    [SerializeField] private Text Title;
    [SerializeField] private Text Message;
    [SerializeField] private Text Amount;
    [SerializeField] private Image RewardImage;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        Title.text      = configuration.parameters[0] as string;
        Message.text    = configuration.parameters[1] as string;
        // The parameter is concatenated as it stands, so "250" shows as "+250".
        Amount.text     = "+" + configuration.parameters[2];
        RewardImage.sprite = Resources.Load<Sprite>(configuration.parameters[3] as string);
    }
}
