using ElmeNex.Core.Utils;
using UnityEngine;

public class InputLanguageSetting : GUIInput {
    public string language;

    public override void Action() {
        Singleton<Blackboard>.Instance.user.Language = language;
        // Try first to load from persistent data path
        if (FileUtils.Exists(Singleton<Blackboard>.Instance.user.Language, "json")) {
            Localization.Load(language, FileUtils.Load(language, "json"));
        } else {
            // If not in persistent data path, load from Resources
            Localization.Load(Singleton<Blackboard>.Instance.user.Language,
                ((TextAsset) Resources.Load("Languages/Strings/" + Singleton<Blackboard>.Instance.user.Language,
                    typeof(TextAsset))).text);
        }

        Singleton<SingletonAnalyticsManager>.Instance.DesignLanguageSettingChanged(language);
        Singleton<WindowManager>.Instance.Back();
    }
}
