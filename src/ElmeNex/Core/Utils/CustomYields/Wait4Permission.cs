/*
 * A yield instruction that holds a coroutine until StopWaiting is called, e.g. from a callback.
 */
using UnityEngine;

namespace ElmeNex.Core.Utils.CustomYields
{
    public class Wait4Permission : CustomYieldInstruction
    {
        private bool m_waiting = true;

        public override bool keepWaiting
        {
            get { return m_waiting; }
        }

        public void StopWaiting()
        {
            m_waiting = false;
        }
    }
}
