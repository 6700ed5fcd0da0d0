/*
 * Drives a map node marker's animator with Enable and Disable triggers. CurrentNodeFlowEnded has
 * no caller in this class; it deactivates the marker and destroys it.
 */
using UnityEngine;

public class CurrentNodeController : MonoBehaviour
{
    private const string ENABLE = "Enable";
    private const string DISABLE = "Disable";

    [SerializeField]
    private Animator _animator;

    public void Init()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(ENABLE);
        }
    }

    public void Stop()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(DISABLE);
        }
    }

    private void CurrentNodeFlowEnded()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
