using UnityEngine;

public class ShopFreeElementConfigurator : MonoBehaviour
{
    public GameObject button;
    public GameObject tick;

    public void SetAsCompleted(bool completed)
    {
        button.SetActive(!completed);
        tick.SetActive(completed);
    }
}
