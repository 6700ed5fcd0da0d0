/*
 * Draws a centered "click me" button every GUI pass and, when pressed, dispatches a CLICK event
 * carrying a string; Awake publishes the latest instance.
 */
using UnityEngine;

public class EventButtonExample : EventDispatcher
{
    public static EventButtonExample instance = null;
	
	public float w = 150;
	public float h = 50;
	
	public EventButtonExample()
	{

	}

	void Awake()
	{
        instance = this;
	}
	
	void OnGUI()
	{
		Rect r = new Rect((Screen.width - w) / 2f, (Screen.height - h) / 2f, w, h);
		if(GUI.Button(r, "click me"))
		{
			// pass an event type and any data that you want.
			dispatch(BaseEvent.CLICK, "hello");
		}
	}
}
