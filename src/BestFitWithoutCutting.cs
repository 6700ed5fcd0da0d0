/*
 * Each frame, once the text has changed and its RectTransform has a non-zero size, recomputes the
 * Text's best-fit font size so the text fits its box on both axes. The new size is the current
 * maximum size scaled by box size over the text's preferred size, taking the tighter axis.
 * lastText stores the last fitted string, so unchanged text is not measured again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BestFitWithoutCutting : MonoBehaviour
{
    private Text text;
    private RectTransform rectTransform;
    private String lastText;


    private void Awake()
    {
        text = GetComponent<Text>();
        rectTransform = gameObject.GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        FixTextSize();
    }

    private void FixTextSize()
    {
        // A zero width or height would scale the font down to the floor of 1, so sizing waits
        // until the rect has an area.
        if (rectTransform.rect.width != 0)
        {
            if (rectTransform.rect.height != 0)
            {
                if (lastText != text.text && text.preferredWidth != 0 && text.preferredHeight != 0)
                {
                    // Example: max 40, width 200 over preferred 400 gives 20, height 50 over
                    // preferred 40 gives 50; min 20, minus 1 is 19.
                    text.resizeTextMaxSize =
                        Mathf.FloorToInt(
                            Mathf.Clamp(
                                Mathf.Min(CalculateHorizontalMaxSize(), CalculateVerticalMaxSize()) - 1, 1,
                                Mathf.Infinity));
                    // A one-point range stops best fit from picking a much smaller size.
                    text.resizeTextMinSize = text.resizeTextMaxSize - 1;
                    text.resizeTextForBestFit = true;
                    text.horizontalOverflow = HorizontalWrapMode.Overflow;
                    text.verticalOverflow = VerticalWrapMode.Overflow;
                    lastText = text.text;
                }
            }
        }
    }

    private float CalculateHorizontalMaxSize()
    {
        var textWidth = text.preferredWidth;
        var wantedWidth = (text.resizeTextMaxSize * rectTransform.rect.width);

        return wantedWidth / textWidth;
    }

    private float CalculateVerticalMaxSize()
    {
        var textHeight = text.preferredHeight;
        var wantedHeight = (text.resizeTextMaxSize * rectTransform.rect.height);

        return wantedHeight / textHeight;
    }
}
