/*
 * A layout self-controller whose horizontal and vertical passes change nothing. Its helpers only
 * read the parent's rect and its own rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelfController : MonoBehaviour, ILayoutSelfController
{
    public float aspectRatio = 1;
    #region ILayoutSelfController Members

    public void SetLayoutHorizontal()
    {
    }

    public void SetLayoutVertical()
    {
    }
    #endregion

    private Rect GetParentRect()
    {
        return transform.parent.GetComponent<RectTransform>().rect;
    }

    private Rect GetRect()
    {
        return gameObject.GetComponent<RectTransform>().rect;
    }
}
