/*
 * Makes the sibling Button call Back on the scene's WindowManager; Awake caches the button before
 * Start adds the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCloseInput : MonoBehaviour {
    private Button button;

    public void Awake() {
        button = gameObject.GetComponent<Button>();
    }

    public void Start() {
        button.onClick.AddListener(OnClick);
    }

    private void OnClick() {
        var windowManager = FindObjectOfType(typeof(WindowManager)) as WindowManager;
        windowManager.Back();
    }
}
