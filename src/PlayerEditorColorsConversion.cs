/*
 * Two static lookup tables keyed by color name: one gives the display color and the other gives
 * the ColorSelectorController enum value. The selector indexes both with every name it shows, so
 * each name in its list needs an entry in each table. Keys compare case-sensitively.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerEditorColorsConversion
{
  #region Public Fields
  /// <summary>
  /// Every entry has alpha 255; the first three bytes are red, green and blue.
  /// </summary>
  public static readonly Dictionary<string, Color32> StringToRGB = new Dictionary<string, Color32>
  {
    //HairColors
	{"HairBlond", new Color32(255, 255, 0, 255)},
    {"HairBlondDark", new Color32(255, 158, 0, 255)},
    {"HairBlue", new Color32(0, 178, 255, 255)},
    {"HairBrown", new Color32(141, 55, 32, 255)},
    {"HairDark", new Color32(45, 45, 45, 255)},
    {"HairRed", new Color32(200, 17, 39, 255)},
    {"HairBlackLight", new Color32(255, 255, 255, 255)},
    {"HairBrownDark", new Color32(255, 255, 0, 255)},
    {"HairGrey", new Color32(193, 193, 193, 255)},
    {"HairGreen", new Color32(0, 170, 52, 255)},

    //BodyColor
    {"Red", new Color32(255, 154, 120, 255)},
    {"White", new Color32(255, 205, 191, 255)},
    {"Black", new Color32(206, 146, 120, 255)},
    {"Brown", new Color32(233, 170, 138, 255)},

    {"HairBlondDark2", new Color32(186, 141, 87, 255)},
  };

  /// <summary>
  /// Keys repeat the enum member names exactly, so a name produced by an enum ToString() finds its
  /// own member here.
  /// </summary>
  public static readonly Dictionary<string, ColorSelectorController.Colors> StringToColorsEnum = new Dictionary<string, ColorSelectorController.Colors>
  {
     //HairColors
	{"HairBlond", ColorSelectorController.Colors.HairBlond},
    {"HairBlondDark", ColorSelectorController.Colors.HairBlondDark},
    {"HairBlue", ColorSelectorController.Colors.HairBlue},
    {"HairBrown", ColorSelectorController.Colors.HairBrown},
    {"HairDark", ColorSelectorController.Colors.HairDark},
    {"HairRed", ColorSelectorController.Colors.HairRed},
    {"HairGrey", ColorSelectorController.Colors.HairGrey},
    {"HairGreen", ColorSelectorController.Colors.HairGreen},

    //BodyColor
    {"Red", ColorSelectorController.Colors.Red},
    {"White", ColorSelectorController.Colors.White},
    {"Black", ColorSelectorController.Colors.Black},
    {"Brown", ColorSelectorController.Colors.Brown},
    {"HairBlondDark2", ColorSelectorController.Colors.HairBlondDark2},
  };
  #endregion
}
