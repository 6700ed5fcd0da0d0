/* Stand-in for UnityEngine.Time: every frame is a fixed step of 1/60 s scaled by timeScale, so runs
 * are deterministic; the real-time clock is the unscaled frame clock. */
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;
        private static double scaled, unscaled, levelStart;

        public static float deltaTime { get; private set; } = Step;

        public static float unscaledDeltaTime { get; private set; } = Step;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)scaled; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaled; }
        }

        public static float realtimeSinceStartup
        {
            // Advances only when a frame runs, so it stays the same within a frame, unlike Unity,
            // where it reads the real clock on each call.
            get { return (float)unscaled; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(scaled - levelStart); }
        }

        internal static double timeAsDouble
        {
            get { return scaled; }
        }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Step;
            deltaTime = Step * timeScale;
            unscaled += Step;
            scaled += deltaTime;
        }

        internal static void LevelLoaded()
        {
            levelStart = scaled;
        }

        internal static void Reset()
        {
            scaled = unscaled = levelStart = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = Step;
        }
    }
}
