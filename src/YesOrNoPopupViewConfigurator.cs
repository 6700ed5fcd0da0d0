/*
 * Fills the yes/no popup from four window parameters; the title, message and yes label are always
 * [0] to [2]. For the HeadSoccerHeroesButton context, [3] is a boxed bool that shows or hides the
 * parent object of the no button, which allows a single-button prompt. Every other context uses
 * [3] as the no label text.
 */
#region Imports
using ElmeNex;
using ElmeNex.Core.Utils;
using UnityEngine.UI;
#endregion

/// <summary>
/// Yes or no popup view configurator.
/// </summary>
public class YesOrNoPopupViewConfigurator : WindowViewConfigurator
{
    #region constants
    public Text title;
    public Text message;
    public Text yes;
    public Text no;
    #endregion /* constants */

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        switch (configuration.Context)
        {
            case WindowContext.HeadSoccerHeroesButton:
                title.text = configuration.parameters[0] as string;
                message.text = configuration.parameters[1] as string;
                yes.text = configuration.parameters[2] as string;
                // This is a direct cast, so parameters[3] must be a bool in this context, and the
                // no label's text is left unchanged.
                no.transform.parent.gameObject.SetActive((bool)configuration.parameters[3]);
                break;
            default:
                title.text = configuration.parameters[0] as string;
                message.text = configuration.parameters[1] as string;
                yes.text = configuration.parameters[2] as string;
                no.text = configuration.parameters[3] as string;
                break;
        }

    }
}
