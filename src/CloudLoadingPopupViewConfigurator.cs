/*
 * Sets up the loading popup from its parameters. Index 0 is the description text, and index 1 is
 * the LoadRemote flag that CloudLoadingPopup reads once it is shown. The spinner is activated and
 * set rotating.
 */
using DG.Tweening;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class CloudLoadingPopupViewConfigurator : WindowViewConfigurator
{
    public Text description;
    public GameObject spinner;

    public bool LoadRemote = false;

    protected override void DynamicConfigure(WindowViewConfiguration configuration)
    {
        spinner.SetActive(true);
        description.text = configuration.parameters[0] as string;

        // Adds -360 degrees around z every 2 seconds at linear speed. -1 loops repeats it without
        // end.
        spinner.transform.DOLocalRotate(new Vector3(0, 0, -360), 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear)
            .SetLoops(-1);

        LoadRemote = (bool)configuration.parameters[1];
    }
}
