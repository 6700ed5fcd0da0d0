/*
 * One colour button of the colour selector. It stores its colour as a name, an enum value and an
 * RGB value, paints the foreground in that colour, and shows selection with a green or white
 * background.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ColorPicker : MonoBehaviour
{
    public ColorSelectorController colorSelectorController;
    [SerializeField]
    private Image buttonBackground;
    [SerializeField]
    private Image buttonForeground;

    public ColorSelectorController.Colors Color;
    public Color RGBColor;
    public String StringColor;
    public States State;
    
    public enum States
    {
        Unselected,
        Selected
    }

    public void InitWithColors(String stringColor, ColorSelectorController.Colors color, Color32 rgbColor)
    {
        StringColor = stringColor;
        Color = color;
        RGBColor = rgbColor;
        buttonForeground.color = this.RGBColor;
    }

    public void Select(bool repaint)
    {
        // The controller is told first and then this button marks itself selected; Unselect
        // changes only this button and does not notify the controller.
        colorSelectorController.SelectedColor(this.Color, repaint);
        SetSelectedState();
    }

    public void Unselect()
    {
        SetUnselectedState();
    }

    private void SetSelectedState()
    {
        State = States.Selected;
        buttonBackground.color = UnityEngine.Color.green;
    }

    private void SetUnselectedState()
    {
        State = States.Unselected;
        buttonBackground.color = UnityEngine.Color.white;
    }
}
