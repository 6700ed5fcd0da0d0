/*
 * Flips the config's cloud-save permission on each press and sets the inherited toggle image to
 * match. Start shows the stored value when the setting first appears.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingCloud : InputSetting
{
    private void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.config.CloudSavePermission);
    }
    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.config.CloudSavePermission = !Singleton<Blackboard>.Instance.config.CloudSavePermission;        
        SetImage(Singleton<Blackboard>.Instance.config.CloudSavePermission);
    }
}
