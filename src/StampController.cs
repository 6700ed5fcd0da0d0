using UnityEngine;
using UnityEngine.UI;

public class StampController : MonoBehaviour
{
    public Image Stamp;
    public Text Text;

    public void ConfigureAsNormal()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    public void ConfigureAsBestDeal()
    {
        if (gameObject.activeSelf)
        {
            Text.text = Localization.Get("DEAL");
        }
    }

    public void ConfigureAsMostValue()
    {
        if (gameObject.activeSelf)
        {
            Text.text = Localization.Get("VALUE");
        }
    }
}
