/* Stand-in for the engine's input: static tables of what is held, pressed and released this frame.
   The host sets them (SetKey), reads go through the engine's default axes and buttons (Horizontal,
   Vertical, Jump, Fire1-3 and the keys behind them), and EndFrame ends a frame's presses. No touches. */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> Held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> Pressed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> Released = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The default virtual axes and buttons: name, then its negative and positive keys.</summary>
        private static readonly Dictionary<string, string[][]> Axes = new Dictionary<string, string[][]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Horizontal", new[] { new[] { "LeftArrow", "A" }, new[] { "RightArrow", "D" } } },
            { "Vertical", new[] { new[] { "DownArrow", "S" }, new[] { "UpArrow", "W" } } },
            { "Jump", new[] { new string[0], new[] { "Space" } } },
            { "Fire1", new[] { new string[0], new[] { "LeftControl", "Mouse0" } } },
            { "Fire2", new[] { new string[0], new[] { "LeftAlt", "Mouse1" } } },
            { "Fire3", new[] { new string[0], new[] { "LeftShift", "Mouse2" } } }
        };

        /// <summary>Holds or releases a key (KeyCode name) or a button/axis name; a held axis name reads 1.</summary>
        public static void SetKey(string name, bool down)
        {
            if (down && Held.Add(name))
            {
                Pressed.Add(name);
            }
            else if (!down && Held.Remove(name))
            {
                Released.Add(name);
            }
        }

        /// <summary>Called by the host after each frame: presses and releases last one frame.</summary>
        public static void EndFrame()
        {
            Pressed.Clear();
            Released.Clear();
        }

        /// <summary>Nothing held (Host.Reset).</summary>
        public static void Clear()
        {
            Held.Clear();
            EndFrame();
        }

        public static bool GetKeyDown(KeyCode key) { return Pressed.Contains(key.ToString()); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return Released.Contains((KeyCode.Mouse0 + button).ToString()); }
        public static bool GetButton(string buttonName) { return GetAxisRaw(buttonName) != 0f; }
        public static bool GetButtonDown(string buttonName) { return Any(Pressed, buttonName, 1); }

        /// <summary>-1, 0 or 1 from the keys held for the axis (or the axis name itself, read as 1).</summary>
        public static float GetAxisRaw(string axisName)
        {
            float v = Any(Held, axisName, 1) ? 1f : 0f;
            return Any(Held, axisName, 0) ? v - 1f : v;
        }

        private static bool Any(HashSet<string> set, string name, int side)
        {
            if (side == 1 && set.Contains(name))
            {
                return true;
            }
            string[][] keys;
            if (Axes.TryGetValue(name, out keys))
            {
                foreach (string key in keys[side])
                {
                    if (set.Contains(key))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static string[] GetJoystickNames() { return new string[0]; }

        public static int touchCount { get { return 0; } }
        public static bool touchPressureSupported { get { return false; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }
    }
}
