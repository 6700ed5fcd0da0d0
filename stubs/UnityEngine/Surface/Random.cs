/* Stand-in for the engine's random numbers: one seeded generator shared by the game. */
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int _seed = Environment.TickCount;
        private static System.Random _rng = new System.Random(_seed);

        /// <summary>The seed; setting it restarts the sequence.</summary>
        public static int seed
        {
            get { return _seed; }
            set
            {
                _seed = value;
                _rng = new System.Random(value);
            }
        }

        /// <summary>A float from 0 to 1, both included.</summary>
        public static float value
        {
            get { return (float)(_rng.Next(0, 16777217) / 16777216.0); }
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min (included) to max (excluded); min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : _rng.Next(min, max);
        }
    }
}
