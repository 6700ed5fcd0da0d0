/*
 * Turns its own GameObject off in Awake, with no condition checked.
 */
using UnityEngine;

public class GamepadSettingVisibility : MonoBehaviour
{
    private void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
