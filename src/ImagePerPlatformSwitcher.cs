/*
 * On every enable, hides the iOS object and shows the Android one; the default object is not
 * touched.
 */
using UnityEngine;

public class ImagePerPlatformSwitcher : MonoBehaviour
{
    [SerializeField] GameObject _iosVersion = default;
    [SerializeField] GameObject _androidVersion = default;
    [SerializeField] GameObject _defaultVersion = default;

    private void OnEnable()
    {
        _iosVersion.SetActive(false);
        _androidVersion.SetActive(true);
    }

}
