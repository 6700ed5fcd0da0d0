/*
 * Base for toggle settings: a press runs the subclass's SettingChange, and SetImage shows the on
 * or off sprite for a given state.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class InputSetting : GUIInput {
    public Image settingImage;
    public Sprite onImage;
    public Sprite offImage;

    public override void Action() {
        SettingChange();
    }

    public abstract void SettingChange();

    public void SetImage(bool active) {
        if (active) {
            settingImage.sprite = onImage;
        } else {
            settingImage.sprite = offImage;
        }
    }
}
