/*
 * The first scene as the start example builds it, for the start tests: a fresh engine world and data
 * folder, the scenes in build order, the permission checker in the first and the Blackboard prefab in the
 * ads loader scene (its server and more-apps addresses from GAME_SERVER_URL and MORE_APPS_URL, as the
 * start sets them) and the match's objects in "Main Scene" (MatchWorld), run until the Main window.
 * Restart starts the game again on the same data folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Tests.Match;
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
            Environment.SetEnvironmentVariable("MORE_APPS_URL", null);
            UniAndroidPermission.Denied.Clear();
        }

        /// <summary>
        /// Starts the game on the current data folder, each scene holding its main camera; with
        /// toMain, runs until the Main window shows and its start-up popups have come.
        /// </summary>
        public static void Restart(bool toMain = true)
        {
            Host.Reset();
            Host.RegisterScenes("AndroidPermissionsChecker", "Ads Loader Scene", "Loader Scene", "Menu Scene", "Main Scene");
            GameObject blackboard = Resources.Load<GameObject>("Blackboard");
            blackboard.GetComponent<Blackboard>().serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            blackboard.GetComponent<SingletonAlleRoMoreAppsManager>().moreAppsURLAndroid = Environment.GetEnvironmentVariable("MORE_APPS_URL");
            Host.SceneObjects = scene =>
            {
                if (scene == "Main Scene")
                {
                    MatchWorld.PlaceScene();
                    return;
                }
                new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
                if (scene == "Ads Loader Scene")
                {
                    UnityEngine.Object.Instantiate(blackboard).name = blackboard.name;
                }
            };
            Host.LoadFirstScene(Resources.Load<GameObject>("AndroidPermissionsChecker"));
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
        /// Once the windows are still, calls a public handler of the live component of type T (named name
        /// when several are live), as the press of the button wired to it (a GUIInput's Action through its
        /// button's click, and so the game's input lock), then runs until the windows it moves have shown.
        /// </summary>
        public static void Tap<T>(string method, string name = null) where T : Component
        {
            Host.RunUntil(Still, 1);
            T target = UnityEngine.Object.FindObjectsOfType<T>().First(c => name == null || c.gameObject.name == name);
            if (target is GUIInput && method == nameof(GUIInput.Action))
            {
                target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Settle();
                return;
            }
            MethodInfo handler = null;
            for (Type t = target.GetType(); handler == null; t = t.BaseType)
            {
                handler = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            }
            handler.Invoke(target, null);
            Settle();
        }

        /// <summary>A key pressed and released, then the windows it moves shown.</summary>
        public static void Press(string key)
        {
            Host.SetKey(key, true);
            Host.Frame();
            Host.SetKey(key, false);
            Settle();
        }

        /// <summary>Runs a frame, then until the window manager has ended its windows' animations.</summary>
        public static void Settle()
        {
            Host.Frame();
            Host.RunUntil(Still, 1);
        }

        private static bool Still()
        {
            return !WindowManager.IsInstanceValid || WindowManager.Instance.IsReady;
        }

        /// <summary>Saves and runs until the save is written.</summary>
        public static void Save()
        {
            bool saved = false;
            ElmeNex.Core.App.GameApp.Instance.OnGameSavedEvent.AddListener(ok => saved = ok);
            Blackboard.Instance.Save();
            Assert.True(Host.RunUntil(() => saved, 5));
        }

        /// <summary>
        /// From MatchPlayers, starts the match and runs until its window shows in "Main Scene".
        /// </summary>
        public static void StartMatch()
        {
            Tap<MatchPlayers>("GoToMatch");
            Assert.True(Host.RunUntil(() => Window == WindowId.MatchGUI && Scene == "Main Scene", 10), "no match; at " + Scene + " / " + Window);
        }

        /// <summary>
        /// Plays the started match to user - cpu and lets it end as the program ends it: the goals
        /// scored, the clock run out, GameManager's end. A popup on the way is answered by answer, or
        /// else is a losing user's retry offer, declined; runs until the menu scene's window, then for
        /// the time its score screen holds the input (its coins, then the challenges popup it may show).
        /// </summary>
        public static void EndMatch(uint user, uint cpu, Action answer = null)
        {
            Assert.True(Host.RunUntil(() => MatchWorld.Manager.matchState == GameManager.MatchEnum.Playing, 5));
            for (uint goal = 0; goal < user + cpu; goal++)
            {
                MatchWorld.BallIntoGoal(goal < user ? "Goal Right" : "Goal Left");
                MatchWorld.BannerEnds("Goal");
            }
            MatchWorld.LastSeconds(1);
            Assert.True(Host.RunUntil(() => Popup != WindowId.None || Scene != "Main Scene", 10), "no end; at " + Scene + " / " + Window);
            if (Popup != WindowId.None)
            {
                (answer ?? (() => Tap<RetryMatchVideoPopup>("CloseButtonAction")))();
            }
            Assert.True(Host.RunUntil(() => Scene == "Menu Scene" && Window != WindowId.LoaderScene && Window != WindowId.MatchGUI && Still(), 30), "no menu; at " + Scene + " / " + Window);
            Host.Run(2.5f);
        }

        /// <summary>Closes the challenges popup that the score screen may show, as the player would.</summary>
        public static void CloseChallenges()
        {
            if (Popup == WindowId.ChallengePopup)
            {
                Press("Escape");
            }
        }

        /// <summary>
        /// Runs until the slot holds that gold and money and the live currency counter has counted up to
        /// them (at most 5 s), then checks both.
        /// </summary>
        public static void AssertCurrency(int gold, int money)
        {
            var culture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
            Func<string, string> label = name => UnityEngine.Object.FindObjectsOfType<GUIMoneyCounter>().First(c => c.isActiveAndEnabled)
                .transform.Find(name).GetComponent<UnityEngine.UI.Text>().text;
            Host.RunUntil(() => label("Gold") == gold.ToString("N0", culture) && label("Money") == money.ToString("N0", culture), 5);
            Assert.Equal((gold, money), (Blackboard.Instance.slot.Gold, Blackboard.Instance.slot.Money));
            Assert.Equal((gold.ToString("N0", culture), money.ToString("N0", culture)), (label("Gold"), label("Money")));
        }
    }
}
