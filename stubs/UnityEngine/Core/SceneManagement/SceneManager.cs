/* Stand-in for UnityEngine.SceneManagement.SceneManager. The host registers the build list; a load
 * happens at the start of the next frame, as the engine's does: what is not DontDestroyOnLoad is
 * destroyed (OnDisable/OnDestroy), the new scene becomes active and sceneLoaded is raised, before the
 * next Start. A scene has no objects of its own. */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal const int DontDestroyOnLoadIndex = -2;
        internal static readonly List<string> names = new List<string>();
        internal static int activeIndex = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene(activeIndex);
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        /// <summary>Loads the scene at the start of a frame once allowSceneActivation is true; until then
        /// progress stays at 0.9, as the engine's does.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = names.IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return new AsyncOperation(op =>
            {
                op.progress = 0.9f;
                if (!op.allowSceneActivation)
                {
                    return false;
                }
                foreach (GameObject go in World.Objects.ToArray())
                {
                    if (go.transform.parent == null && go.sceneIndex != DontDestroyOnLoadIndex)
                    {
                        World.DestroyNow(go);
                    }
                }
                Activate(index);
                return true;
            });
        }

        /// <summary>Makes the scene active, places its objects (then the root, for the first scene) and raises
        /// sceneLoaded (its objects are awake by then).</summary>
        internal static void Activate(int index, System.Action placeRoot = null)
        {
            activeIndex = index;
            Time.LevelLoaded();
            Host.SceneObjects?.Invoke(new Scene(index).name);
            placeRoot?.Invoke();
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? new System.Delegate[0])
            {
                try
                {
                    handler(new Scene(index), LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            names.Clear();
            activeIndex = -1;
            sceneLoaded = null;
        }
    }

    public struct Scene
    {
        private readonly int index;

        internal Scene(int index)
        {
            this.index = index;
        }

        public string name
        {
            get { return index >= 0 && index < SceneManager.names.Count ? SceneManager.names[index] : null; }
        }

        public int buildIndex
        {
            get { return index; }
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }
}
