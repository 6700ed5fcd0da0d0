/*
 * Plays the assigned audio clip, if any, through the shared sound manager when AnimationPlaySound
 * is invoked.
 */
using UnityEngine;

using ElmeNex.Core.Utils;
using DebugTools;

public class DivisionEndChangeDivisionLogic : MonoBehaviour
{
    [SerializeField]
    private AudioClip AnimationAudio;

    #region sounds/animations
    private void AnimationPlaySound()
    {
        if (AnimationAudio != null)
        {
            Singleton<SoundManager>.Instance.playSfx(AnimationAudio);
        }
    }
    #endregion
}
