/*
 * Fills the two emblems of the division-end view from DivisionManager state, and starts the
 * change-division animation when asked.
 */
using UnityEngine;
using UnityEngine.UI;

using ElmeNex.Core.Utils;


using DebugTools;
using DG.Tweening;

public class DivisionEndViewConfigurator : WindowViewConfigurator
{

    protected const string CHANGE_DIVISION_TRIGGER = "ChangeDivision";

    [SerializeField]
    private DivisionEmblem divisionEmblemUp;

    [SerializeField]
    private DivisionEmblem divisionEmblemDown;

    [SerializeField]
    private GameObject leaderboardButton;

    [SerializeField]
    private Animator ChangeDivisionAnimator;

    protected internal override void StaticConfigure()
    {
        // The upper emblem shows the higher division. On ascent that is the target over the
        // current; on descent, the current over the target; at the top, the current division in
        // both. With no flag set, the emblems are left as they were.
        if(DivisionManager.Instance.UserDidAscend)
        {
            divisionEmblemUp.SetView(DivisionManager.Instance.GoingToDivision);
            divisionEmblemDown.SetView(DivisionManager.Instance.CurrentDivision);
        }
        else if(DivisionManager.Instance.UserDidDescend)
        {
            divisionEmblemUp.SetView(DivisionManager.Instance.CurrentDivision);
            divisionEmblemDown.SetView(DivisionManager.Instance.GoingToDivision);
        }
        else if(DivisionManager.Instance.UserReachedTop)
        {
            divisionEmblemUp.SetView(DivisionManager.Instance.CurrentDivision);
            divisionEmblemDown.SetView(DivisionManager.Instance.CurrentDivision);
        }
    }

    public virtual void TriggerChangeDivisionAnimation()
    {
        if (ChangeDivisionAnimator != null)
        {
            // Does nothing without an assigned animator; otherwise the animator is switched on
            // before the ChangeDivision trigger is set.
            ChangeDivisionAnimator.enabled = true;
            ChangeDivisionAnimator.SetTrigger(CHANGE_DIVISION_TRIGGER);
        }
    }
}
