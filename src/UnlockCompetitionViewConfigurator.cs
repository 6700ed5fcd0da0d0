/*
 * Fills the unlock-competition popup from its window parameters: [0] is the message, [1] is the
 * gold price shown on the buy button (the same string the logic parses), and [2] is a Resources
 * path for the cup logo. Parameter [3], the competition index, is read only by the logic.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;
#endregion

/// <summary>
/// Unlock tournament view configurator.
/// </summary>
public class UnlockCompetitionViewConfigurator : WindowViewConfigurator
{
    #region constants
    [SerializeField]
    Text MessageText;

    [SerializeField]
    Text GoldLabelButton;

    [SerializeField]
    Image CupLogo;

    #endregion

    /// <summary>
    /// Dynamics the configure.
    /// </summary>
    /// <param name="configuration">Configuration.</param>
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        MessageText.text = configuration.parameters[0] as string;
        GoldLabelButton.text = configuration.parameters[1] as string;
        // Resources.Load returns null when no sprite is at that path, which leaves the image
        // without a sprite.
        CupLogo.sprite = Resources.Load<Sprite>(configuration.parameters[2] as string);
    }
}
