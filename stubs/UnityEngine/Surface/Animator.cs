/* Stand-in for the engine's animator: keeps its parameters and the state last played (no clips run;
   a state's normalized time moves by Update at speed over a one-second length). With a default state
   set (the controller's), a played state goes back to it when its one-second clip ends. A trigger that
   the controller's transitions name moves to their state at once, and that state loops until another
   is played or triggered. */
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private const string BaseLayer = "Base Layer.";
        private readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
        private int _fullPathHash;
        private int _shortNameHash;
        private float _time;
        private float _playedAt;

        /// <summary>The controller's default state ("Base Layer.Name"), set as the controller asset would: the
        /// animator is in it until a state is played, and a played state returns to it after its clip (1 s).</summary>
        public string defaultState;

        /// <summary>The controller's transitions from any state, each a trigger and the state it leads to.</summary>
        public List<Transition> transitions = new List<Transition>();

        [Serializable]
        public class Transition
        {
            public string trigger;
            public string state;
        }

        public float speed { get; set; } = 1f;

        /// <summary>The engine's name hash (CRC-32 of the UTF-8 name).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            string shortName = stateName.StartsWith(BaseLayer, StringComparison.Ordinal) ? stateName.Substring(BaseLayer.Length) : stateName;
            Play(StringToHash(BaseLayer + shortName), StringToHash(shortName), normalizedTime);
        }

        /// <summary>Plays a state by its hash (a full path or a short name: both are taken to be it).</summary>
        public void Play(int stateNameHash)
        {
            Play(stateNameHash, stateNameHash, 0f);
        }

        private void Play(int fullPathHash, int shortNameHash, float normalizedTime)
        {
            _fullPathHash = fullPathHash;
            _shortNameHash = shortNameHash;
            _time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
            _playedAt = Time.time;
            EventsFrom(normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        public void Update(float deltaTime)
        {
            _time += deltaTime * speed;
        }

        public void StopPlayback()
        {
        }

        public void SetTrigger(string name)
        {
            Transition transition = transitions.Find(t => t.trigger == name);
            if (transition == null)
            {
                _parameters[StringToHash(name)] = true;
                return;
            }
            Play(transition.state);
            _playedAt = float.PositiveInfinity; // it loops: its clip never ends
        }

        public void ResetTrigger(string name) { _parameters.Remove(StringToHash(name)); }
        public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!string.IsNullOrEmpty(defaultState) && (_fullPathHash == 0 || Time.time - _playedAt >= 1f) && _fullPathHash != StringToHash(defaultState))
            {
                Play(defaultState);
            }
            return new AnimatorStateInfo(_fullPathHash, _shortNameHash, _time);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[0];
        }
    }
}
