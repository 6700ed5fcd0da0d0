/*
 * Exposes a skill-name Text for callers to fill and an Animator that Play starts.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Layout controller of a skill text animation name.
/// </summary>
public class PolygonSkillText : MonoBehaviour
{
    #region Attributes

    [SerializeField]
    private Animator animator;
    public Text skillName;

    #endregion

    #region Public methods

    /// <summary>
    /// Plays the skill text animation.
    /// </summary>
    public void Play()
    {
        // Layer 0 and normalized time 0 restart Show from its first frame, even while it is
        // playing.
        animator.Play("Show", 0, 0);
    }

    #endregion
}
