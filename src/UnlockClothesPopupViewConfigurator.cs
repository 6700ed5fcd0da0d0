/*
 * Copies the popup's window parameters into its view: [0] is the message string, [1] is the price
 * string that the logic later parses, and [2] is the boxed int clothes number.
 */
#region Imports
using ElmeNex;
using UnityEngine.UI;
using UnityEngine;
#endregion

/// <summary>
/// Unlock clothes popup view configurator.
/// </summary>
public class UnlockClothesPopupViewConfigurator : WindowViewConfigurator
{

    #region public fields
    public Text text;
    public Text price;

    public int Clothes;
    #endregion

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        text.text = configuration.parameters[0] as string;
        price.text = configuration.parameters[1] as string;
        // This is a direct cast, so parameters[2] must be a boxed int; a string or null throws
        // here.
        Clothes = (int)configuration.parameters[2];
    }
}
