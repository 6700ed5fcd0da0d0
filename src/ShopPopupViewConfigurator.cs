using System.Collections.Generic;
using UnityEngine;

public class ShopPopupViewConfigurator : WindowViewConfigurator
{
    public List<GameObject> optionalTabs = new List<GameObject>();

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        switch (configuration.Context)
        {
            case WindowContext.ShopFull:
                SetOptionalTabsActive(true);
                break;

            case WindowContext.ShopGoldOnly:
                SetOptionalTabsActive(false);
        		break;

            default:
                SetOptionalTabsActive(false);
                break;
        }
    }

    private void SetOptionalTabsActive(bool active)
    {
        foreach (var tab in optionalTabs)
        {
            tab.SetActive(active);
        }
    }
}
