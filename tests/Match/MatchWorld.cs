/*
 * A match as the program reaches it, for the match tests: the game boots to the menu (StartWorld), goes
 * to the pre-match screen, taps MatchPlayers.GoToMatch and lets MatchLoader load "Main Scene" and show
 * the MatchGUI window. As that scene loads, the objects it holds are placed from the MatchScene prefab
 * (tests/Match/Resources) and wired as its inspector would be: the banners' end to the GameManager, the
 * game inputs to the MatchGUI window. What physics and animation events would deliver, the tests do.
 */
using System;
using System.Linq;
using Tests.Start;
using UnityEngine;
using Xunit;

namespace Tests.Match
{
    internal static class MatchWorld
    {
        public static GameManager Manager
        {
            get { return GameManager.Instance; }
        }

        public static PlayerController User
        {
            get { return Manager.playerUserController; }
        }

        public static AI Cpu
        {
            get { return Manager.cpuPlayerAI; }
        }

        public static GameObject Ball
        {
            get { return GameObject.FindGameObjectWithTag("Ball"); }
        }

        /// <summary>Main.GoToSurvival, then the team and player screen's next: a survival round's match.</summary>
        public static void ToSurvival()
        {
            StartWorld.Tap<Main>("GoToSurvival");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
        }

        /// <summary>Main.GoToLeague, the team and player screen's next, then the first league's button.</summary>
        public static void ToLeague()
        {
            StartWorld.Tap<Main>("GoToLeague");
            StartWorld.Tap<TeamAndPlayerSelection>("GoToNext");
            GameObject button = new GameObject("League 1");
            button.AddComponent<UnityEngine.UI.Button>();
            button.AddComponent<CompetitionButton>().Init(CompetitionType.League, 0);
            button.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Host.Frame();
        }

        /// <summary>
        /// Boots to the menu, reaches the pre-match screen through toMatchPlayers (Main.GoToFriendly if
        /// none), taps GoToMatch and runs until the match window shows in "Main Scene"; with toPlaying,
        /// until the kick-off whistle has started the match.
        /// </summary>
        public static void Begin(Action toMatchPlayers = null, bool toPlaying = true)
        {
            StartWorld.StartAtMain();
            if (toMatchPlayers == null)
            {
                StartWorld.Tap<Main>("GoToFriendly");
            }
            else
            {
                toMatchPlayers();
            }
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);
            StartWorld.StartMatch();
            if (toPlaying)
            {
                Assert.True(Host.RunUntil(() => Manager.matchState == GameManager.MatchEnum.Playing, 5));
                Host.Frame();
            }
        }

        /// <summary>The objects "Main Scene" holds, placed as it loads (StartWorld's scenes).</summary>
        internal static void PlaceScene()
        {
            GameObject scene = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("MatchScene"));
            GameManager manager = scene.GetComponentInChildren<GameManager>();
            Banner("Goal").effectDidEnd.AddListener(manager.GoalTweenDidDisapear);
            Banner("Foul").effectDidEnd.AddListener(manager.FoulTweenDidDisappear);
            Banner("SuddenDeath").effectDidEnd.AddListener(manager.SuddenDeathTweenDidDisappear);
            MatchGUI gui = (MatchGUI)WindowManager.Instance.CurrentWindow.WindowLogic;
            GameInputManager input = scene.GetComponentInChildren<GameInputManager>();
            input.left.AddListener(gui.InputLeft);
            input.right.AddListener(gui.InputRight);
            input.kick.AddListener(gui.InputKick);
            input.jump.AddListener(gui.InputJump);
            input.powerUp.AddListener(gui.InputPowerUp);
        }

        /// <summary>The goal, foul or sudden-death banner of the scene (active or not).</summary>
        public static EffectController Banner(string name)
        {
            return GameObject.Find("Banners").transform.Find(name).GetComponent<EffectController>();
        }

        /// <summary>The banner's clip ends: its animation event, as the engine would send it.</summary>
        public static void BannerEnds(string name)
        {
            Banner(name).EffectDidEnd();
            Host.Frame();
        }

        /// <summary>The ball enters the goal's trigger ("Goal Left" or "Goal Right"), as physics would report.</summary>
        public static void BallIntoGoal(string goal)
        {
            Ball.transform.position = GameObject.Find(goal).transform.position;
            GameObject.Find(goal).SendMessage("OnTriggerEnter2D", Ball.GetComponent<Collider2D>());
            Host.Frame();
        }

        /// <summary>The clock is down to its last seconds.</summary>
        public static void LastSeconds(int seconds)
        {
            Manager.timeLeft = seconds;
        }

        /// <summary>The text the match window shows in the named field of its configurator.</summary>
        public static string Label(string field)
        {
            return Manager.matchGuiConfigurator.transform.Find(field).GetComponent<UnityEngine.UI.Text>().text;
        }

        /// <summary>How full the match window's named bar is.</summary>
        public static float Fill(string field)
        {
            return Manager.matchGuiConfigurator.transform.Find(field).GetComponent<UnityEngine.UI.Image>().fillAmount;
        }

        /// <summary>Whether the sound effect of that name is playing.</summary>
        public static bool Playing(string sound)
        {
            return SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.clip != null && s.clip.name == sound && s.isPlaying);
        }
    }
}
