/*
 * Flips the user's alerts preference, reports the new value to analytics, and then updates the
 * toggle image. Start shows the stored value.
 */
using UnityEngine;
using ElmeNex.Core.Utils;

public class InputSettingsAlert : InputSetting
{

    private void Start()
    {
        SetImage(Singleton<Blackboard>.Instance.user.AlertsEnabled);
    }

    public override void SettingChange()
    {
        Singleton<Blackboard>.Instance.user.AlertsEnabled = !Singleton<Blackboard>.Instance.user.AlertsEnabled;
        Singleton<SingletonAnalyticsManager>.Instance.DesignAlertsSettingChanged(Singleton<Blackboard>.Instance.user.AlertsEnabled);
        SetImage(Singleton<Blackboard>.Instance.user.AlertsEnabled);
    }
}
