/*
 * Keeps a fixed-length queue of readings from a supplied delegate and returns their mean as a
 * moving-average filter.
 */
using System.Collections.Generic;

namespace ElmeNex.Platform.iOS.ForceTouch
{
    public class LowPassFloatFilter
    {
        public delegate float ReadValue();

        private ReadValue m_readValue;
        private int m_filterLength;

        private Queue<float> filterDataQueue = new Queue<float>();

        public LowPassFloatFilter(ReadValue reader, int startingFilterLength = 13)
        {
            m_readValue = reader;
            m_filterLength = startingFilterLength;

            // Seeds the window with startingFilterLength immediate readings.
            for (int i = 0; i < m_filterLength; ++i)
            {
                filterDataQueue.Enqueue(m_readValue());
            }
        }

        public float LowPassValue()
        {
            if (m_filterLength <= 0)
            {
                return m_readValue();
            }

            // Adding before removing keeps the queue at its length; with samples 0.2, 0.4, 0.6 and
            // a new 0.8, the window becomes 0.4, 0.6, 0.8 with mean 0.6.
            filterDataQueue.Enqueue(m_readValue());
            filterDataQueue.Dequeue();

            float result = 0f;
            foreach (float f in filterDataQueue)
            {
                result += f;
            }
            result /= m_filterLength;
            return result;
        }
    }
}
