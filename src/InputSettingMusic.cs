/*
 * Flips the user's music preference and applies it at once. The sound manager's mute flag is set
 * to the opposite of the preference; music then stops if muted or the menu track starts if not.
 * Finally the image and an analytics event reflect the new value.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingMusic : InputSetting
{
    private void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.MusicEnabled);
    }

    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.user.MusicEnabled = !Singleton<Blackboard>.Instance.user.MusicEnabled;
        Singleton<SoundManager>.Instance.muteMusic = !Singleton<Blackboard>.Instance.user.MusicEnabled;
        if (Singleton<SoundManager>.Instance.muteMusic)
            Singleton<SoundManager>.Instance.stopMusic();
        else
            Singleton<SoundManager>.Instance.playMusic("Music_Menu");

        SetImage(Singleton<Blackboard>.Instance.user.MusicEnabled);
        Singleton<SingletonAnalyticsManager>.Instance.DesignMusicSettingChanged(Singleton<Blackboard>.Instance.user.MusicEnabled);
    }
}
