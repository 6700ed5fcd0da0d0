/*
 * Sets the upgrade popup's label from the first window parameter; a parameter that is not a string
 * gives null text.
 */
#region Imports
using ElmeNex;
using UnityEngine.UI;
#endregion

/// <summary>
/// Upgrading skill view configurator.
/// </summary>
public class UpgradingSkillViewConfigurator : WindowViewConfigurator
{

    #region public fields
    public Text text;
    #endregion /* public fields */

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        text.text = configuration.parameters[0] as string;
    }
}
