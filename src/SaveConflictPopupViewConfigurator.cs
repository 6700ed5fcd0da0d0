/*
 * Takes the two save summaries, the resolver and the FromBack flag from the configuration that
 * SaveConflictSolver.UserResolve builds, and highlights the chosen save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveConflictPopupViewConfigurator : WindowViewConfigurator
{
    /// <summary>
    /// Set from configuration parameter 2 and read by SaveConflictPopup.Confirm.
    /// </summary>
    [HideInInspector]
    public SaveConflictSolver resolver;
    
    [SerializeField] private SaveGameSelectionConfigurator guiSaveA;
    [SerializeField] private SaveGameSelectionConfigurator guiSaveB;
    [SerializeField] private Button okButton;

    /// <summary>
    /// True when the conflict popup opened while the cloud loading popup was current.
    /// </summary>
    public bool FromBack = false;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        SaveGUIInfo saveA = configuration.parameters[0] as SaveGUIInfo;
        SaveGUIInfo saveB = configuration.parameters[1] as SaveGUIInfo;
        resolver = configuration.parameters[2] as SaveConflictSolver;
        FromBack = (bool)configuration.parameters[3];
        
        // A missing summary is only logged, and both Configure calls still run with the value,
        // which may be null.
        if (saveA == null || saveB == null)
        {
            DebugTools.Debugger.LogError("SaveGUIInfo not received.", 0, 0);
        }

        guiSaveA.Configure(saveA);
        guiSaveB.Configure(saveB);
    }

    public void SelectSaveGameA()
    {
        // Choosing either save enables the OK button.
        okButton.interactable = true;
        guiSaveA.MarkAsSelected(true);
        guiSaveB.MarkAsSelected(false);
    }

    public void SelectSaveGameB()
    {
        okButton.interactable = true;
        guiSaveA.MarkAsSelected(false);
        guiSaveB.MarkAsSelected(true);
    }
}
