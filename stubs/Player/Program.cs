/*
 * The start example: the engine's part and no more. It registers the scenes in build order, places the
 * first scene's root prefab (Blackboard with its AndroidPermissionsChecker child) and runs the player
 * loop, reading the player's input from standard input, a line each:
 *   tap Type.Method [argument] [#n]  the press of a button wired to that handler, on the live component
 *                               of that type (an active one first; #n the n-th of them); the argument
 *                               is converted to the handler's parameter, or, for a handler without
 *                               one, names the object to press when several are live; refused while
 *                               the button wired to it (Button.handler) is not interactable
 *   key NAME down|up            a key (KeyCode name) or input button held or released
 *   wait SECONDS                let the game run
 *   quit
 * Between lines the game runs on for a frame, then until its windows are still; after each line it
 * prints the active scene, the current window and the top popup. The game's save folder is
 * GAME_DATA_PATH. GAME_SERVER_URL and MORE_APPS_URL, when set, are the addresses of the game's server
 * config and more-apps config (the inspector fields Blackboard.serverURL and
 * SingletonAlleRoMoreAppsManager.moreAppsURLAndroid; see stubs/GameServer).
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

internal static class Program
{
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    private static int Main()
    {
        Host.RegisterScenes("AndroidPermissionsChecker", "Ads Loader Scene", "Loader Scene", "Menu Scene", "Main Scene");
        GameObject root = Resources.Load<GameObject>("Blackboard");
        root.GetComponent<Blackboard>().serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        root.GetComponent<SingletonAlleRoMoreAppsManager>().moreAppsURLAndroid = Environment.GetEnvironmentVariable("MORE_APPS_URL");
        // Each scene's main camera, the one object every engine scene holds (the canvases render with it).
        Host.SceneObjects = scene => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Host.LoadFirstScene(root);
        Host.Run(5f);
        Print();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                switch (words[0])
                {
                    case "tap" when words.Length > 1:
                        Tap(words[1], words.Length > 2 ? words[2] : null);
                        break;
                    case "key" when words.Length > 2:
                        Host.SetKey(words[1], words[2] == "down");
                        break;
                    case "wait" when words.Length > 1:
                        Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine("? " + line);
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            Host.Frame();
            Host.RunUntil(() => !WindowManager.IsInstanceValid || WindowManager.Instance.IsReady, 1);
            Print();
        }
        return 0;
    }

    /// <summary>Calls Type.Method on the live component of that type.</summary>
    private static void Tap(string target, string argument)
    {
        int nth = 1, hash = argument == null ? -1 : argument.LastIndexOf('#');
        if (hash >= 0 && int.TryParse(argument.Substring(hash + 1), out nth))
        {
            argument = hash == 0 ? null : argument.Substring(0, hash).TrimEnd();
        }
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => a == typeof(Component).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.Name == typeName || t.FullName == typeName))
            ?? throw new ArgumentException("no component type " + typeName);
        MethodInfo method = null;
        for (Type t = type; t != null && method == null; t = t.BaseType)
        {
            method = t.GetMethods(Members).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= (argument == null ? 0 : 1));
        }
        if (method == null)
        {
            throw new ArgumentException("no handler " + target);
        }
        ParameterInfo[] parameters = method.GetParameters();
        Component component = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
            .Where(c => parameters.Length > 0 || argument == null || c.gameObject.name == argument)
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).Skip(nth - 1).FirstOrDefault()
            ?? throw new ArgumentException("no live " + typeName + (parameters.Length == 0 && argument != null ? " named " + argument : string.Empty) + (nth > 1 ? " #" + nth : string.Empty));
        UnityEngine.UI.Button[] buttons = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().Where(b => b.handler == target).ToArray();
        if (buttons.Length > 0 && !buttons.Any(b => b.IsInteractable()))
        {
            throw new ArgumentException("the button of " + target + " is not interactable");
        }
        object[] values = parameters.Select(p => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, argument)
            : Convert.ChangeType(argument, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, values);
    }

    private static void Print()
    {
        bool manager = WindowManager.IsInstanceValid;
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name
            + " | window: " + (manager && WindowManager.Instance.CurrentWindow != null ? WindowManager.Instance.CurrentWindow.WindowId.ToString() : "-")
            + " | popup: " + (manager && WindowManager.Instance.CurrentPopup != null ? WindowManager.Instance.CurrentPopup.WindowId.ToString() : "-"));
    }
}
