/*
 * Reports minimum sizes to the UI layout system, derived only from the parent RectTransform's
 * height. Minimum width equals the parent height, and minimum height is the parent height times
 * aspectRatio. Flexible and preferred sizes stay at whatever was assigned, zero by default. Layout
 * groups read these values through the ILayoutElement members after calling the two
 * CalculateLayoutInput passes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementByAspect : MonoBehaviour, ILayoutElement
{
    /// <summary>
    /// Returned as layoutPriority. Among several ILayoutElements on one object, the layout system
    /// uses the highest priority's values.
    /// </summary>
    public int priority = 0;
    private float _flexibleHeight;
    private float _flexibleWidth;
    private float _minHeight;
    private float _minWidth;
    private float _preferredHeight;
    private float _preferredWidth;
    /// <summary>
    /// Example: parent height 100 and aspectRatio 1.5 give a minimum of 100 wide by 150 high.
    /// </summary>
    public float aspectRatio = 1f;

    #region ILayoutElement

    public float flexibleHeight
    {
        get { return _flexibleHeight; }
        set { _flexibleHeight = value; }
    }

    public float flexibleWidth
    {
        get { return _flexibleWidth; }
        set { _flexibleWidth = value; }
    }

    public int layoutPriority
    {
        get { return priority; }
    }

    public float minHeight
    {
        get { return _minHeight; }
        set { _minHeight = value; }
    }

    public float minWidth
    {
        get { return _minWidth; }
        set { _minWidth = value; }
    }

    public float preferredHeight
    {
        get { return _preferredHeight; }
        set { _preferredHeight = value; }
    }

    public float preferredWidth
    {
        get { return _preferredWidth; }
        set { _preferredWidth = value; }
    }

    /// <summary>
    /// Width is taken from the parent's height, not its width.
    /// </summary>
    public void CalculateLayoutInputHorizontal()
    {
        minWidth = GetParentRect().height;
    }

    public void CalculateLayoutInputVertical()
    {
        minHeight = GetParentRect().height * aspectRatio;
    }
    #endregion

    /// <summary>
    /// Sets both minimums as the two input passes do, and also resets the preferred sizes to zero.
    /// </summary>
    private void CalculateLayout()
    {
        minHeight = GetParentRect().height * aspectRatio;
        minWidth = GetParentRect().height;
        preferredWidth = 0;
        preferredHeight = 0;
    }

    /// <summary>
    /// Needs a parent that has a RectTransform. A root object or a parent without one throws here.
    /// </summary>
    private Rect GetParentRect()
    {
        return transform.parent.GetComponent<RectTransform>().rect;
    }
}
