/*
 * A component that sends its events (a BaseEvent type and any data) to whoever listens to it.
 */
using System;
using UnityEngine;

public class EventDispatcher : MonoBehaviour
{
    public event Action<string, object> OnEventDispatched;

    public void dispatch(string type, object data)
    {
        if (OnEventDispatched != null)
        {
            OnEventDispatched(type, data);
        }
    }
}
