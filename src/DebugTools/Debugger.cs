/*
 * The game's console logger: each level writes through UnityEngine.Debug, wrapped in the rich-text
 * colour and style asked for. Init, called by the game at start, switches logging on or off, the
 * verbose and debug levels on or off (the game passes Debug.isDebugBuild) and the stamp of the real
 * time since start on each line.
 */
using UnityEngine;

namespace DebugTools
{
    /// <summary>
    /// Before Init runs, logging and the verbose levels are on and timestamps are off, so every
    /// level logs from the first call.
    /// </summary>
    public static class Debugger
    {
        private static bool s_enabled = true;
        private static bool s_verbose = true;
        private static bool s_timestamps;

        public static void Init(bool enabled, bool verbose, bool timestamps)
        {
            s_enabled = enabled;
            s_verbose = verbose;
            s_timestamps = timestamps;
        }

        public static void LogVerbose(string message, LogColor color = LogColor.none, LogStyle style = LogStyle.standard)
        {
            if (s_enabled && s_verbose)
            {
                Debug.Log(Format(message, color, style));
            }
        }

        /// <summary>
        /// LogDebug checks the same condition as LogVerbose, because both depend only on s_verbose.
        /// Passing false as the verbose argument of Init silences both levels together.
        /// </summary>
        public static void LogDebug(string message, LogColor color = LogColor.none, LogStyle style = LogStyle.standard)
        {
            if (s_enabled && s_verbose)
            {
                Debug.Log(Format(message, color, style));
            }
        }

        /// <summary>
        /// Info, warnings and errors depend only on s_enabled, so they still log when verbose is
        /// off.
        /// </summary>
        public static void LogInfo(string message, LogColor color = LogColor.none, LogStyle style = LogStyle.standard)
        {
            if (s_enabled)
            {
                Debug.Log(Format(message, color, style));
            }
        }

        public static void LogWarning(string message, LogColor color = LogColor.none, LogStyle style = LogStyle.standard)
        {
            if (s_enabled)
            {
                Debug.LogWarning(Format(message, color, style));
            }
        }

        public static void LogError(string message, LogColor color = LogColor.none, LogStyle style = LogStyle.standard)
        {
            if (s_enabled)
            {
                Debug.LogError(Format(message, color, style));
            }
        }

        /// <summary>
        /// The wrapping goes from the inside out: bold first, then colour, then the timestamp
        /// outside the rich text. For example, "Hi" with BOLD, GREEN and timestamps on, at 12.3456
        /// s, becomes "[12.346] &lt;color=green&gt;&lt;b&gt;Hi&lt;/b&gt;&lt;/color&gt;".
        /// </summary>
        private static string Format(string message, LogColor color, LogStyle style)
        {
            if (style == LogStyle.BOLD)
            {
                message = "<b>" + message + "</b>";
            }

            if (color != LogColor.none)
            {
                message = string.Format("<color={0}>{1}</color>", ColorName(color), message);
            }

            return s_timestamps ? string.Format("[{0:0.000}] {1}", Time.realtimeSinceStartup, message) : message;
        }

        /// <summary>
        /// Only none skips this call. white, White and any unmatched value fall to "white", so the
        /// line is still wrapped in a colour tag.
        /// </summary>
        private static string ColorName(LogColor color)
        {
            switch (color)
            {
                case LogColor.BLUE: return "blue";
                case LogColor.GREEN: return "green";
                case LogColor.DARK_GREY: return "#404040";
                case LogColor.Cyan: return "cyan";
                case LogColor.Purple: return "purple";
                case LogColor.Violeta: return "#8f00ff";
                case LogColor.Yellow: return "yellow";
                default: return "white";
            }
        }
    }
}
