/*
 * A single challenge row. Unlock sets the Unlock trigger only while animator layer 0 is Idle, and
 * plays the optional unlock sound. Unlocked does the same for the Unlocked trigger, without a
 * sound.
 */
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GUIChallenge : MonoBehaviour
{
    public  Text          text;
    [SerializeField] private AudioClip    unlockSound;

    [SerializeField] private Animator animator;

    public void Unlock()
    {
        // If the animator is not Idle, the trigger is skipped rather than queued, but the sound
        // below still plays.
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("Unlock");

        if(unlockSound != null)
            Singleton<SoundManager>.Instance.playSfx(unlockSound, 1, false);
    }

    public void Unlocked()
    {
        if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            animator.SetTrigger("Unlocked");
    }
}
