/*
 * A daily reward card with four visual states. Init writes the localised day label, "+quantity"
 * and both icons. SetState activates only the states entry at the enum's integer value. ShowX2
 * fires its trigger only while the animator is Idle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIDailyReward : MonoBehaviour
{
    #region enums
    /// <summary>
    /// The values double as indexes into states, so that list must be ordered Previous, Current,
    /// Next, Future.
    /// </summary>
    public enum State
    {
        Previous = 0,
        Current  = 1,
        Next     = 2,
        Future   = 3
    }
    #endregion

    #region UnityEditorVars
    [SerializeField] protected Animator   animator;
    [SerializeField] protected Text       dayLabel;
    [SerializeField] protected Text       rewardQuantity;
    [SerializeField] protected Image      bigImage;
    [SerializeField] protected Image      smallImage;

    public List<GameObject> states = new List<GameObject>();
    #endregion

    #region Public
    public void Init(int day, int quantity, Sprite big, Sprite small)
    {
        this.dayLabel.text = Localization.Get("DAY") + " " + day;
        this.rewardQuantity.text = "+" + quantity;
        this.bigImage.sprite = big;
        this.smallImage.sprite = small;
    }

    public void SetState(State state)
    {
        for(int i = 0; i < states.Count; i++)
        {
            // Example: State.Next (2) activates states[2] and deactivates the rest. If states has
            // no entry at that index, all entries are hidden.
            states[i].SetActive(i == (int)state);
        }
    }

    public void ShowX2()
    {
        // Skipped unless layer 0 is in Idle, so a call during another animation has no effect.
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("ShowX2");
    }
    #endregion
}
