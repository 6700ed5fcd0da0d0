/*
 * Only holds inspector references to a countdown timer and an effect animator.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    [SerializeField]
    private CountDownTimer _countDownTimer;
    [SerializeField]
    private Animator _buttonFXAnimator;        
}
