/*
 * Sets up a menu button for one active saga event. It loads the event's button image from
 * persistent storage into a reused texture and shows it as the icon. It sets the label's
 * localization key and wires the click to initialize SagaEventsManager and open the event lobby.
 * It also starts a child countdown toward the event's local end time and plays a highlight
 * animation. Disable removes the click listeners.
 */
using System.IO;
using UnityEngine;

public class EventButton : MonoBehaviour {

    private InputUnityAction _unityAction;
    private Texture2D _eventButtonTexture;
    private byte[] _buttonTextureBytes;
    
    public void InitWithEvent(SagaEventModel activeEvent) {
        var imgIcon = transform.Find("Image - Icon");

        if(imgIcon != null) {
            // Same path that SagaEventsManager.AllEventsResourcesAvailable checks before listing
            // an event, so the file is expected to exist here.
            var localImageButtonPath =
                Application.persistentDataPath + "/" + SagaEventsManager._eventsBackgroundBasePath + "/" + "event_" +
                activeEvent.key + "/" + activeEvent.key + "_" + SagaEventsManager._eventsBackgroundButtonPathSuffix;
            // Created once and reused; LoadImage resizes it to the loaded image, so the 16x16 size
            // only serves as a placeholder.
            if(_eventButtonTexture == null) _eventButtonTexture = new Texture2D(16, 16, TextureFormat.ETC2_RGB, false);

            _buttonTextureBytes = File.ReadAllBytes(localImageButtonPath);
            _eventButtonTexture.LoadImage(_buttonTextureBytes);
            _eventButtonTexture.Apply();

            imgIcon.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(_eventButtonTexture,
                new Rect(0f, 0f, _eventButtonTexture.width, _eventButtonTexture.height), new Vector2(0.5f, 0.5f));
        }

        GetComponentInChildren<NGUIToUGUITranslate>().key = "EVENT";
            
        _unityAction = GetComponent<InputUnityAction>();
        
        if (_unityAction != null) {
            // Each InitWithEvent call adds another listener; Disable clears them all.
            _unityAction.action.AddListener(() => {
                // Init runs first because InitEvent does nothing until the manager has loaded its
                // file and active events.
                SagaEventsManager.Instance.Init();
                GoToEvent(activeEvent.key);
            });
            
        } else {
            DebugTools.Debugger.LogWarning($"InputUnityAction component not found in button for event {activeEvent.key}. This button will go nowhere.");
        }

        var contdownTimer = GetComponentInChildren<CountDownTimer>();
        if (contdownTimer != null) {
            DebugTools.Debugger.LogInfo("encontrado countdown: ");
            contdownTimer.gameObject.SetActive(true);
            contdownTimer.configureTimer(activeEvent.LocalEndDateTime);
        } else {
            DebugTools.Debugger.LogInfo("No encontrado countdown: ");
        }

        var animator = GetComponent<Animator>();

        if (animator != null) {
            animator.Play("ButtonFX Bright Loop");
        }
    }

    public void GoToEvent(string eventKey) {
        // The lobby is opened only after the event and the Events game mode are set.
        Blackboard.Instance.ChangeTeamNotInCurrentSeasson();
        SagaEventsManager.Instance.InitEvent(eventKey);
        Blackboard.Instance.gameMode = Blackboard.GameMode.Events;
        WindowManager.Instance.NavigateTo(WindowId.EventLobby);
    }

    public void Disable() {
        if (_unityAction != null) _unityAction.action.RemoveAllListeners();
    }
}
