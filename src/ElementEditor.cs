/*
 * Resolves one admin element entry, such as a part with a colour, into an inventory item from the
 * database through Get.
 */
using System;
using System.Linq;
using ElmeNex.Core.Utils;

/// <summary>
///  @description Model that contains element editor from admin. E.g.: element (eyes) and color 
/// </summary>
/// 
[Serializable]
public class ElementEditor
{
    public string color;

    private const string EYEKEY = "eye";
    private const string MOUTHKEY = "mouth";
    private const string HEADKEY = "head";
    private const string HAIRKEY = "hair";
    public string elementEditor;

    private InventoryItem Item
    {
        get
        {
            // An empty entry yields null, which GetPlayerParts passes on as a null part.
            if (string.IsNullOrEmpty(elementEditor))
            {
                return null;
            }

            string style = String.Empty;
            string zone = String.Empty;

            // The substring checks run in the order eye, mouth, head, hair, and the first match
            // sets zone and style; an entry matching none is looked up with both empty. Example:
            // "hair-01" with color "Red" gives zone "HairRed" and an empty style.
            if (elementEditor.Contains(EYEKEY))
            {
                style = "Normal";
                zone = "Hair" + color;

            }
            else if (elementEditor.Contains(MOUTHKEY))
            {
                style = "Normal";
            }
            else if (elementEditor.Contains(HEADKEY))
            {
                zone = color;
            }
            else if (elementEditor.Contains(HAIRKEY))
            {
                zone = "Hair" + color;
            }

            return string.IsNullOrEmpty(elementEditor) ? null : Singleton<InventoryManager>.Instance.Database.GetItem(elementEditor, zone, style);
        }
    }

    public InventoryItem Get()
    {
        return Item;
    }
}
