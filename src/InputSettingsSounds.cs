/*
 * Flips the user's sound-effects preference and sets the sound manager's effects mute to its
 * opposite. It then updates the toggle image and sends the new value to analytics. Start shows the
 * stored state.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingsSounds : InputSetting
{
    private void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.SoundsEnabled);
    }

    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.user.SoundsEnabled = !Singleton<Blackboard>.Instance.user.SoundsEnabled;
        Singleton<SoundManager>.Instance.muteSfx = !Singleton<Blackboard>.Instance.user.SoundsEnabled;
        SetImage(Singleton<Blackboard>.Instance.user.SoundsEnabled);        
        Singleton<SingletonAnalyticsManager>.Instance.DesignSoundSettingsChanged(Singleton<Blackboard>.Instance.user.SoundsEnabled);
    }
}
