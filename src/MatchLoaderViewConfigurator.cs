/*
 * Sets up the match loader header: in Division mode the title is hidden, and in any other mode the
 * division emblem is hidden. Either way the emblem then receives the current division's view.
 */
using ElmeNex.Core.Utils;
using UnityEngine;

public class MatchLoaderViewConfigurator : WindowViewConfigurator
{
    [SerializeField] private DivisionEmblem divisionEmblem;
    [SerializeField] private GameObject title;

    protected internal override void StaticConfigure()
    {
        ConfigureHeaders();
        SetDivisionEmblem();
    }

    private void ConfigureHeaders()
    {
        switch (Blackboard.Instance.gameMode)
        {
            case Blackboard.GameMode.Division:
                title.SetActive(false);
                break;
            default:
                divisionEmblem.gameObject.SetActive(false);
                break;
        }
    }

    private void SetDivisionEmblem()
    {
        divisionEmblem.SetView(DivisionManager.Instance.CurrentDivision);
    }
}
