/*
 * Forwards GUIInput's Action call to a UnityEvent assigned elsewhere.
 */
using UnityEngine;
using UnityEngine.Events;

public class InputUnityAction : GUIInput {

    public UnityEvent action;

    public override void Action() {
        this.action.Invoke();
    }
}
