/* The engine's part for the start example and the tests: a fresh world, the scene list, the first
 * scene, and the player loop run frame by frame (see World for what a frame does). */
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Application.Quit was called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Places the objects a scene holds (engine scenes are not written): called with the scene's
        /// name as it loads, after the old scene's objects are gone and before sceneLoaded.</summary>
        public static Action<string> SceneObjects;

        /// <summary>A fresh world: every object dropped without messages, no scenes, Time at 0, no input.</summary>
        public static void Reset()
        {
            World.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Clear();
            Social.Active = null;
            QuitRequested = false;
            SceneObjects = null;
        }

        /// <summary>The build list of scenes; a scene's index here is its build index.</summary>
        public static void RegisterScenes(params string[] names)
        {
            SceneManager.names.Clear();
            SceneManager.names.AddRange(names);
        }

        /// <summary>Makes scene 0 active, places its objects, puts the root prefab's copy in it (Awake/OnEnable;
        /// a live object is taken as it is) and raises sceneLoaded.</summary>
        public static void LoadFirstScene(GameObject rootPrefab = null)
        {
            SceneManager.Activate(0, () =>
            {
                if (rootPrefab != null && rootPrefab.isAsset)
                {
                    Cloner.Instantiate(rootPrefab, rootPrefab.name);
                }
                else if (rootPrefab != null)
                {
                    rootPrefab.transform.root.gameObject.sceneIndex = 0;
                }
            });
        }

        /// <summary>One frame: Time moves 1/60 s (scaled); pending loads; Start; FixedUpdate and physics;
        /// Update; Invoke; coroutines; animation events; LateUpdate; end of frame (WaitForEndOfFrame, then
        /// Destroy).</summary>
        public static void Frame()
        {
            World.Frame();
            Input.EndFrame();
        }

        /// <summary>Frames for that many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Frames(seconds); i++)
            {
                Frame();
            }
        }

        /// <summary>Frames until done is true or maxSeconds of unscaled time have passed; whether done became true.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            for (int i = Frames(maxSeconds); !done(); i--)
            {
                if (i == 0)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        /// <summary>Holds or releases a key (KeyCode name) or an input button/axis name.</summary>
        public static void SetKey(string name, bool down)
        {
            Input.SetKey(name, down);
        }

        /// <summary>The application goes to the background (true) or comes back (false): OnApplicationPause.</summary>
        public static void Pause(bool paused)
        {
            World.Broadcast("OnApplicationPause", false, paused);
        }

        private static int Frames(float seconds)
        {
            return (int)Math.Ceiling(seconds / Time.Step - 1e-4);
        }
    }
}
