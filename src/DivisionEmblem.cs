/*
 * Shows a division emblem: it loads the emblem sprite from the asset database and shows the
 * division number in the one text that matches the division's category.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DivisionEmblem : MonoBehaviour
{
    [SerializeField]
    private Image emblem;

    [SerializeField]
    private List<Text> categoryTexts = new List<Text>();
    
    public void SetView(DivisionModel division)
    {
        emblem.sprite = Resources.Load<Sprite>(Singleton<HeadSoccerDatabaseManager>.Instance.
            HeadSoccerAssetDatabase.GetAsset(division.Emblem).ResourcePath);

        // All texts are hidden first, so only the matched one shows when the view is reused.
        foreach (var text in categoryTexts)
        {
            text.gameObject.SetActive(false);
        }

        // categoryTexts must hold at least three entries in Bronze, Silver, Gold order; any other
        // category throws ArgumentOutOfRangeException.
        switch (division.Category)
        {
            case DivisionModel.DivisionCategory.Bronze:
                categoryTexts[0].text = division.Number.ToString();
                categoryTexts[0].gameObject.SetActive(true);
                break;
            case DivisionModel.DivisionCategory.Silver:
                categoryTexts[1].text = division.Number.ToString();
                categoryTexts[1].gameObject.SetActive(true);
                break;
            case DivisionModel.DivisionCategory.Gold:
                categoryTexts[2].text = division.Number.ToString();
                categoryTexts[2].gameObject.SetActive(true);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
	}
}
