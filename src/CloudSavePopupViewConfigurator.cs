/*
 * Chooses which cloud panel is visible. StaticConfigure installs an empty configuration and sets
 * its context from the Playfab login state. That gives login or settings, never permission. It
 * then shows the matching entry of guiContexts. CloudSavePopup recomputes the context later and
 * calls SetGUI again.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Addons.Interfaces;
using ElmeNex.Core.App;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class CloudSavePopupViewConfigurator : WindowViewConfigurator
{
    public List<GameObject> guiContexts = new List<GameObject>();

    protected internal override void StaticConfigure()
    {
        DetermineContext();
        SetGUI();
    }

    private void DetermineContext()
    {
        // Installs a configuration with an empty parameter list, so that Configuration exists
        // before its Context is set below.
        SetConfiguration(new WindowViewConfiguration(new List<object>()));
        if(!Singleton<GameApp>.Instance.GetAddon<ILoginAddon>("Playfab").IsLogged)
        {
            Configuration.Context = WindowContext.CloudLogin;
        }
        else
        {
            Configuration.Context = WindowContext.CloudSettings;
        }
    }

    public void SetGUI()
    {
        int guiIndex;
        // Maps the context to a panel index: CloudLogin is 0, CloudPermission 1 and CloudSettings
        // 2. Any other context throws ArgumentOutOfRangeException, so guiContexts must be ordered
        // the same way.
        switch(Configuration.Context)
        {
            case WindowContext.CloudLogin:
                guiIndex = 0;
                break;
            case WindowContext.CloudPermission:
                guiIndex = 1;
                break;
            case WindowContext.CloudSettings:
                guiIndex = 2;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // Exactly one panel stays active. If guiContexts has no entry at guiIndex, every panel is
        // hidden.
        for(int i = 0; i < guiContexts.Count; i++)
        {
            if(i == guiIndex)
            {
                guiContexts[i].SetActive(true);
            }
            else
            {
                guiContexts[i].SetActive(false);
            }
        }
    }
}
