/*
 * Shows three ColorPicker buttons as a sliding window over a circular list of color names, and
 * re-selects the button at _selectionIndex after every refresh. InitWithColors stores the category
 * context and a copy of the names, centers the window on the element's current color and activates
 * the object. Next and Previous then rotate the window by one name, wrapping at both ends.
 * SelectedColor clears every button and passes the picked color to the InventorySelector. The
 * buttons must be filled, by the Inspector or by Init, before any of these run.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ColorSelectorController : MonoBehaviour
{
  #region Constants
  /// <summary>
  /// Enum names double as the string keys of PlayerEditorColorsConversion, since the default colors
  /// are turned into list names with ToString().
  /// </summary>
  public enum Colors
  {
    None = 0,
    HairBlond,
    HairBlondDark,
    HairBlue,
    HairBrown,
    HairDark,
    HairRed,
    Red,
    White,
    Black,
    Brown,
    HairGrey,
    HairGreen,
    HairBlondDark2
  }
  #endregion
  #region Private Fields
  [SerializeField]
  private InventorySelector inventorySelector;
  [SerializeField]
  private List<ColorPicker> buttons;
  [SerializeField]
  private Colors defaultHairColor;
  [SerializeField]
  private Colors defaultSkinColor;
  [SerializeField]
  private List<string> _colors = new List<string>();
  [SerializeField]
  private int _selectionIndex = 1;
  private string _currentCategory = string.Empty;
  private string _currentSubcategory = string.Empty;

  #endregion
  #region Public Methods

  public void Init()
  {
    // Child lookup runs only when the Inspector list is empty, so a serialized order is kept.
    if (buttons == null || buttons.Count == 0)
    {
      buttons = GetComponentsInChildren<ColorPicker>().ToList<ColorPicker>();
    }
  }

  public void InitWithColors(List<string> colors, string category, string subcategory, string currentElementColor)
  {
    _currentCategory = category;
    _currentSubcategory = subcategory;
    _colors.Clear();
    _colors.AddRange(colors);
    UpdateButtonsWithSelectedColor(currentElementColor);
    gameObject.SetActive(true);
  }

  public void Next()
  {
    // Worked example: with four names and the last button showing index 3, the index wraps to 0,
    // the buttons shift left by one and the new name enters on the right.
    int lastIndex = _colors.IndexOf(buttons.Last().StringColor);
    lastIndex++;
    if(lastIndex >= _colors.Count)
    {
      lastIndex = 0;
    }

    buttons[0].InitWithColors(buttons[1].StringColor, buttons[1].Color, buttons[1].RGBColor);
    buttons[1].InitWithColors(buttons[2].StringColor, buttons[2].Color, buttons[2].RGBColor);
    buttons[2].InitWithColors(_colors[lastIndex], PlayerEditorColorsConversion.StringToColorsEnum[_colors[lastIndex]], PlayerEditorColorsConversion.StringToRGB[_colors[lastIndex]]);
    // The fixed slot now holds a different color name; SelectedColor is not called here.
    buttons[_selectionIndex].Select(true);
  }

  public void Previous()
  {
    // Mirror of Next: the first button's index steps back, wrapping from 0 to the last name, and
    // the buttons shift right.
    int firstIndex = _colors.IndexOf(buttons.First().StringColor);
    firstIndex--;
    if(firstIndex < 0)
    {
      firstIndex = _colors.Count -1;
    }
    buttons[2].InitWithColors(buttons[1].StringColor, buttons[1].Color, buttons[1].RGBColor);
    buttons[1].InitWithColors(buttons[0].StringColor, buttons[0].Color, buttons[0].RGBColor);
    buttons[0].InitWithColors(_colors[firstIndex], PlayerEditorColorsConversion.StringToColorsEnum[_colors[firstIndex]], PlayerEditorColorsConversion.StringToRGB[_colors[firstIndex]]);
    buttons[_selectionIndex].Select(true);
  }

  public void Disable()
  {
    gameObject.SetActive(false);
  }

  public void UpdateButtonsWithSelectedColor(string selectedColor)
  {
    // Null or empty input falls back to the hair default; a name missing from the list falls back
    // to the skin default, which must then be in the list.
    if(string.IsNullOrEmpty(selectedColor))
    {
      selectedColor = defaultHairColor.ToString();
    }
    

    int selectedColorIndex = _colors.IndexOf(selectedColor);
    if(selectedColorIndex == -1)
    {
      selectedColor = defaultSkinColor.ToString();
      selectedColorIndex = _colors.IndexOf(selectedColor);
    }
    int previousColorIndex = 0;
    int nextColorIndex = 0;
    // Example with names [A, B, C, D]: selecting A (index 0) gives previous 3 and next 1, so the
    // buttons show D, A, B; selecting D shows C, D, A.
    if(selectedColorIndex > 0)
    {
      previousColorIndex = selectedColorIndex - 1;
      
    }else
    {
      previousColorIndex = _colors.Count - 1;
    }
    if(selectedColorIndex == _colors.Count -1)
    {
      nextColorIndex = 0;
    }else
    {
      nextColorIndex = selectedColorIndex + 1;
    }
    buttons[0].InitWithColors(_colors[previousColorIndex], PlayerEditorColorsConversion.StringToColorsEnum[_colors[previousColorIndex]], PlayerEditorColorsConversion.StringToRGB[_colors[previousColorIndex]]);
    buttons[1].InitWithColors(_colors[selectedColorIndex], PlayerEditorColorsConversion.StringToColorsEnum[_colors[selectedColorIndex]], PlayerEditorColorsConversion.StringToRGB[_colors[selectedColorIndex]]);
    buttons[2].InitWithColors(_colors[nextColorIndex], PlayerEditorColorsConversion.StringToColorsEnum[_colors[nextColorIndex]], PlayerEditorColorsConversion.StringToRGB[_colors[nextColorIndex]]);
    buttons[_selectionIndex].Select(true);
  }

  public void UnsubscribeAndClean()
  {
  }

  public void SelectDefaultColor()
  {
  }

  public void SelectedColor(Colors color, bool repaintInventoryElements)
  {
    Unselect(color);
    var colorPickerButton = buttons.First(button => button.Color == color);
    if(colorPickerButton != null)
    {
      // Only Body entries in the Head or Nose subcategory are flagged as head items for the
      // recolor call.
      bool isHeadAccessory = _currentCategory == "Body" && (_currentSubcategory == "Head" || _currentSubcategory == "Nose");
      inventorySelector.ChangeElementColor(color, isHeadAccessory, repaintInventoryElements);
    }
    else
    {
      DebugTools.Debugger.LogError("Button of the selected color: " + color + " not found in ColorSelectorController.");
    }
  }
  #endregion
  #region Private Methods
  private void Unselect(Colors selectedColor)
  {
    // Clears the selection state of every button before the inventory recolor is requested.
    foreach (var clrBtn in buttons)
    {
        clrBtn.Unselect();
    }
  }
  #endregion
}
