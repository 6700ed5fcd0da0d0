/*
 * The start example: the engine's part and no more. It registers the scenes in build order, places the
 * first scene's root prefab (the AndroidPermissionsChecker), the Blackboard prefab (app, addons, Blackboard)
 * in the ads loader scene, and runs the player loop, reading the player's input from standard input, a line each:
 *   tap Type.Method [argument] [#n]  the press of a button wired to that handler: a public handler of a
 *                               live component of that type in the views on screen (the current window
 *                               and popup; in a match, its GUI), never a manager's (#n the n-th of
 *                               them); the argument is converted to the handler's parameter, or, for a
 *                               handler without one, names the object to press when several are live;
 *                               refused while the button wired to it (Button.handler) is not interactable;
 *                               a GUIInput's Action is pressed through its own button's click, so the
 *                               game's input manager runs it or, while input is locked, logs "Input locked"
 *   type [TEXT]                 types TEXT (empty allowed) into the live input field on screen
 *   pause, resume               the system sends the application to the background and back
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
    private static int Main()
    {
        Host.RegisterScenes("AndroidPermissionsChecker", "Ads Loader Scene", "Loader Scene", "Menu Scene", "Main Scene");
        GameObject blackboard = Resources.Load<GameObject>("Blackboard");
        blackboard.GetComponent<Blackboard>().serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        blackboard.GetComponent<SingletonAlleRoMoreAppsManager>().moreAppsURLAndroid = Environment.GetEnvironmentVariable("MORE_APPS_URL");
        // Each scene's main camera, the one object every engine scene holds (the canvases render with it); the
        // ads loader scene, the first one past the permission gate, also holds the Blackboard with the app.
        Host.SceneObjects = scene =>
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            if (scene == "Ads Loader Scene")
            {
                UnityEngine.Object.Instantiate(blackboard).name = blackboard.name;
            }
        };
        Host.LoadFirstScene(Resources.Load<GameObject>("AndroidPermissionsChecker"));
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
                    case "type":
                        TypeText(line.Trim().Substring(words[0].Length).Trim());
                        break;
                    case "pause":
                    case "resume":
                        Host.Pause(words[0] == "pause");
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

    /// <summary>Calls the public handler Type.Method on the live component of that type on screen.</summary>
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
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => m.DeclaringType.Assembly != typeof(Component).Assembly && m.DeclaringType != typeof(object) && !m.IsSpecialName && m.ReturnType == typeof(void))
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= (argument == null ? 0 : 1))
            ?? throw new ArgumentException("no public handler " + target);
        ParameterInfo[] parameters = method.GetParameters();
        Component component = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>()
            .Where(c => OnScreen(c) && (parameters.Length > 0 || argument == null || c.gameObject.name == argument)).Skip(nth - 1).FirstOrDefault()
            ?? throw new ArgumentException("no " + typeName + (parameters.Length == 0 && argument != null ? " named " + argument : string.Empty) + (nth > 1 ? " #" + nth : string.Empty) + " on screen");
        UnityEngine.UI.Button[] buttons = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Button>().Where(b => b.handler == target).ToArray();
        if (buttons.Length > 0 && !buttons.Any(b => b.IsInteractable()))
        {
            throw new ArgumentException("the button of " + target + " is not interactable");
        }
        if (component is GUIInput && methodName == nameof(GUIInput.Action))
        {
            // A touch reaches a GUIInput's Action through its own button's click, so the game's input lock holds.
            UnityEngine.UI.Button button = component.GetComponent<UnityEngine.UI.Button>();
            if (!button.IsInteractable())
            {
                throw new ArgumentException("the button of " + target + " is not interactable");
            }
            button.onClick.Invoke();
            return;
        }
        object[] values = parameters.Select(p => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, argument)
            : Convert.ChangeType(argument, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, values);
    }

    /// <summary>Types the text into the live input field on screen, as the player's keyboard does.</summary>
    private static void TypeText(string text)
    {
        UnityEngine.UI.InputField field = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.InputField>().FirstOrDefault(OnScreen)
            ?? throw new ArgumentException("no input field on screen");
        if (field.readOnly)
        {
            throw new ArgumentException("the input field on screen is read-only");
        }
        field.text = text;
    }

    /// <summary>Whether the component is active in a view on screen: the current window (in a match, its GUI) or popup.</summary>
    private static bool OnScreen(Component component)
    {
        if (!component.gameObject.activeInHierarchy || !WindowManager.IsInstanceValid)
        {
            return false;
        }
        GameObject[] views = { WindowManager.Instance.CurrentWindow?.GameObject, WindowManager.Instance.CurrentPopup?.GameObject };
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            if (views.Contains(t.gameObject))
            {
                return true;
            }
        }
        return false;
    }

    private static void Print()
    {
        bool manager = WindowManager.IsInstanceValid;
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name
            + " | window: " + (manager && WindowManager.Instance.CurrentWindow != null ? WindowManager.Instance.CurrentWindow.WindowId.ToString() : "-")
            + " | popup: " + (manager && WindowManager.Instance.CurrentPopup != null ? WindowManager.Instance.CurrentPopup.WindowId.ToString() : "-"));
    }
}
