/*
 * On Start, loads the "Event" text resource and parses it with JsonUtility into a
 * SagaEventWrapper, then logs once parsing returns.
 */
using UnityEngine;
using DebugTools;

public class EventParseTester : MonoBehaviour {

    // Use this for initialization
    void Start () {
        TextAsset asset = Resources.Load<TextAsset>("Event");

        SagaEventWrapper eventSaga = JsonUtility.FromJson<SagaEventWrapper>(asset.text);

        Debugger.LogInfo("Ware.");

    }
}
