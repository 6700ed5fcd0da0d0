/*
 * Shows the money amount given as the first window parameter, which must be a boxed int, next to
 * its gold value from SingletonCurrencyManager.
 */
using Com.ElmeNex.HeadSoccer.Controllers;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class ExchangeMoneyConfiguratorView :  WindowViewConfigurator
{
    [SerializeField]
    private Text DescriptionMoneyText;
    [SerializeField]
    private Text ButtonGoldText;
    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
       
        DescriptionMoneyText.text = ((int)configuration.parameters[0]).ToString();
        ButtonGoldText.text = Singleton<SingletonCurrencyManager>.Instance.MoneyToGoldConversion((int) configuration.parameters[0]).ToString();
    }
}
