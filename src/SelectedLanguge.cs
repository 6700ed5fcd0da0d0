/*
 * Shows the localized name of the selected language in upper case, set once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedLanguge : MonoBehaviour
{
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        text.text = Localization.Get("SELECTEDLANG").ToUpper();
    }
}
