/*
 * Localizes a uGUI Text on Start, on later enables and on ChangeKey by writing
 * Localization.Get(key) into it, ignoring empty results. With no key set, the Text's current
 * contents become the key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text)), ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Localize")]
public class NGUIToUGUITranslate : MonoBehaviour {
	public string key;
	bool mStarted = false;

	public string value {
		set {
			if (!string.IsNullOrEmpty(value)) {
				var uiText = GetComponent<Text>();
				if(uiText != null) {
					uiText.text = value;
				}
			}	
		}
	}

	/// <summary>
	/// The first OnEnable runs before Start, so localizing waits until Start has set mStarted.
	/// </summary>
	void OnEnable() { if (mStarted) OnLocalize(); }

	void Start() {
		mStarted = true;
		OnLocalize();
	}

	void OnLocalize() {
		if (string.IsNullOrEmpty(key)) {
			var uiText = GetComponent<Text>();
			if (uiText != null) {
				key = uiText.text;
			}
		}

		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}

	public void ChangeKey(string newKey) {
		key = newKey;
		OnLocalize();
	}
}
