/* Stand-in for the engine's animation events: the functions that the clips of an animator's states
   call, listed beside the animator (state, time in seconds, function), as the clips would name them.
   Once a frame, after the coroutines, a running animator's state time moves on (not in the frame it
   was played) by the frame's time, scaled or not as its update mode says, times its speed; each event
   of the state whose time is reached is sent to the components of its object, as the engine does. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Animator
    {
        /// <summary>One event of a state's clip: the function called when the clip reaches time (seconds).</summary>
        [Serializable]
        public class StateEvent
        {
            public string state;
            public float time;
            public string functionName;
        }

        /// <summary>The events of the states' clips.</summary>
        public List<StateEvent> events = new List<StateEvent>();

        public AnimatorUpdateMode updateMode { get; set; }

        private float _eventTime;
        private float _eventsSent = -1f;
        private int _playedInFrame;

        private void EventsFrom(float normalizedTime)
        {
            _eventTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
            _eventsSent = _eventTime - 1e-6f;
            _playedInFrame = Time.frameCount;
        }

        /// <summary>The frame's step of the state played last: sends the events its time passes.</summary>
        internal void SendEvents()
        {
            if (Time.frameCount > _playedInFrame)
            {
                _eventTime += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            }
            float from = _eventsSent;
            _eventsSent = Math.Max(_eventsSent, _eventTime);
            foreach (StateEvent e in events.Where(e => e.time > from && e.time <= _eventTime && IsState(e.state)).OrderBy(e => e.time).ToArray())
            {
                gameObject.SendMessage(e.functionName);
            }
        }

        private bool IsState(string name)
        {
            int hash = StringToHash(name);
            return hash == _fullPathHash || hash == _shortNameHash;
        }
    }
}
