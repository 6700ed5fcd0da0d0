/* Stand-in for the engine's UI button: its click event (a tap is its Invoke). */
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>The handler ("Type.Method") its click is wired to in the view, as the editor keeps it; the
        /// start example's tap of that handler is this button's press.</summary>
        public string handler;
    }
}
