/* Stand-in for the engine's events: a list of listeners called in order on Invoke. */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added by code are kept here, unlike Unity, which also calls the listeners
        /// set on an event in the inspector.
        /// </summary>
        [NonSerialized]
        private List<Delegate> _listeners;

        private List<Delegate> Listeners
        {
            get { return _listeners ?? (_listeners = new List<Delegate>()); }
        }

        protected void Add(Delegate call)
        {
            if (call != null)
            {
                Listeners.Add(call);
            }
        }

        protected void Remove(Delegate call)
        {
            Listeners.RemoveAll(d => d.Equals(call));
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        /// <summary>Listeners in order, copied so that a listener may add or remove others.</summary>
        protected Delegate[] Calls()
        {
            return Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
            }
        }
    }
}
