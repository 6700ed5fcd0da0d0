/*
 * The first scene as the start example builds it, for the start tests: a fresh engine world and data
 * folder, the scenes in build order and the Blackboard root prefab (its serverURL from GAME_SERVER_URL,
 * as the start sets it), run until the Main window.
 * Restart starts the game again on the same data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    internal static class StartWorld
    {
        private static string s_path;

        public static WindowId Window
        {
            get { return WindowManager.IsInstanceValid && WindowManager.Instance.CurrentWindow != null ? WindowManager.Instance.CurrentWindow.WindowId : WindowId.None; }
        }

        public static WindowId Popup
        {
            get { return WindowManager.IsInstanceValid && WindowManager.Instance.CurrentPopup != null ? WindowManager.Instance.CurrentPopup.WindowId : WindowId.None; }
        }

        public static string Scene
        {
            get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
        }

        /// <summary>A file of the game's data folder.</summary>
        public static string DataFile(string name)
        {
            return Path.Combine(s_path, name);
        }

        /// <summary>
        /// A fresh data folder (the previous test's is removed), no server and every permission granted.
        /// </summary>
        public static void Begin()
        {
            if (s_path != null && Directory.Exists(s_path))
            {
                Directory.Delete(s_path, true);
            }
            s_path = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_path);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", s_path);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            UniAndroidPermission.Denied.Clear();
        }

        /// <summary>
        /// Starts the game on the current data folder; with toMain, runs until the Main window shows
        /// and its start-up popups have come.
        /// </summary>
        public static void Restart(bool toMain = true)
        {
            Host.Reset();
            Host.RegisterScenes("AndroidPermissionsChecker", "Ads Loader Scene", "Loader Scene", "Menu Scene", "Main Scene");
            GameObject root = Resources.Load<GameObject>("Blackboard");
            root.GetComponent<Blackboard>().serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            Host.LoadFirstScene(root);
            if (toMain)
            {
                RunUntilMain();
            }
        }

        public static void RunUntilMain()
        {
            Assert.True(Host.RunUntil(() => Window == WindowId.Main, 30), "no Main window; at " + Scene + " / " + Window);
            Host.Run(0.5f);
        }

        /// <summary>
        /// Starts afresh and accepts the first day's reward, leaving Main without popup.
        /// </summary>
        public static void StartAtMain()
        {
            Begin();
            Restart();
            Assert.Equal(WindowId.DailyRewardPopup, Popup);
            Tap<DailyRewardPopup>("AcceptDailyReward");
            Assert.Equal(WindowId.None, Popup);
        }

        /// <summary>
        /// Calls a handler of the live component of type T (named name when several are live), as
        /// the press of the button wired to it, then runs a frame.
        /// </summary>
        public static void Tap<T>(string method, string name = null) where T : Component
        {
            T target = UnityEngine.Object.FindObjectsOfType<T>().First(c => name == null || c.gameObject.name == name);
            MethodInfo handler = null;
            for (Type t = target.GetType(); handler == null; t = t.BaseType)
            {
                handler = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            }
            handler.Invoke(target, null);
            Host.Frame();
        }

        /// <summary>A key pressed and released.</summary>
        public static void Press(string key)
        {
            Host.SetKey(key, true);
            Host.Frame();
            Host.SetKey(key, false);
            Host.Frame();
        }

        /// <summary>Saves and runs until the save is written.</summary>
        public static void Save()
        {
            bool saved = false;
            ElmeNex.Core.App.GameApp.Instance.OnGameSavedEvent.AddListener(ok => saved = ok);
            Blackboard.Instance.Save();
            Assert.True(Host.RunUntil(() => saved, 5));
        }
    }
}
