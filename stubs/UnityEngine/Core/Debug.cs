/* Stand-in for UnityEngine.Debug: log lines go to the console (warnings and errors marked as such). */
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed at false here, while Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }

        /// <summary>
        /// Draws nothing here, unlike Unity.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }
}
