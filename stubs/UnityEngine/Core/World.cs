/* The engine stand-in's player loop: the live objects, the message dispatch (messages found by
 * reflection through the type hierarchy, private ones too), Start, coroutines, Invoke, the animators'
 * events, the Destroy queue and the asynchronous operations. A message that throws is logged and the
 * loop goes on. */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        /// <summary>Live GameObjects in creation order (destroyed ones are dropped at the end of the frame).</summary>
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();
        /// <summary>Set while a prefab or clone is built: new GameObjects are assets and get no messages.</summary>
        internal static bool BuildingAsset;

        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Component> startQueue = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Delayed> invokes = new List<Delayed>();
        private static readonly List<Delayed> destroys = new List<Delayed>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> messages = new Dictionary<(Type, string, bool), MethodInfo>();
        private static bool quitSent;

        private sealed class Delayed
        {
            internal Object target;
            internal string method;
            internal double time;
            internal int frame;
        }

        internal static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            Objects.Clear();
            components.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Operations.Clear();
            BuildingAsset = false;
            quitSent = false;
        }

        #region Registration and activation

        internal static void Register(GameObject go)
        {
            go.sceneIndex = SceneManagement.SceneManager.activeIndex;
            Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            components.Add(c);
        }

        /// <summary>Makes a built tree live (Instantiate): registers it, then Awake/OnEnable if active.</summary>
        internal static void Place(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.isAsset = false;
                Register(go);
                go.components.ForEach(Register);
            }
            if (root.activeInHierarchy)
            {
                ActiveChanged(root, true);
            }
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            }
            return list;
        }

        /// <summary>A GameObject's activeInHierarchy changed: Awake/OnEnable or OnDisable through its active subtree.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy != nowActive)
                {
                    return;
                }
                if (nowActive)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && child.gameObject.activeInHierarchy == nowActive)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (!(c is Behaviour b) || b.enabled)
            {
                Enable(c);
            }
        }

        internal static void Enable(Component c)
        {
            Send(c, "OnEnable");
            if (!c.started && !startQueue.Contains(c))
            {
                startQueue.Add(c);
            }
        }

        private static void Deactivate(Component c)
        {
            if (c.awoken && (!(c is Behaviour b) || b.enabled))
            {
                Send(c, "OnDisable");
            }
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, co => true);
            }
        }

        private static bool Running(Component c)
        {
            return !c.destroyed && (c is Behaviour b ? b.isActiveAndEnabled : c.gameObject.activeInHierarchy);
        }

        #endregion

        #region Messages

        internal static readonly object NoArg = new object();

        /// <summary>Calls the named method if the object's type declares one: without parameters, or, when an
        /// argument is given, one that takes it.</summary>
        internal static object Send(Object target, string message, object arg)
        {
            return Call(target, FindMethod(target.GetType(), message, arg), arg);
        }

        internal static object Send(Object target, string message)
        {
            return Call(target, FindMethod(target.GetType(), message, NoArg), NoArg);
        }

        private static object Call(Object target, MethodInfo method, object arg)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            bool withArg = arg != NoArg;
            if (messages.TryGetValue((type, name, withArg), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= (withArg ? 1 : 0) && !m.IsGenericMethodDefinition)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            messages[(type, name, withArg)] = found;
            return found;
        }

        /// <summary>Sends a message to every running component (Update, LateUpdate, OnApplicationPause, ...).</summary>
        internal static void Broadcast(string message, bool startedOnly, object arg)
        {
            foreach (Component c in components.ToArray())
            {
                if ((c.started || !startedOnly) && Running(c) && !c.gameObject.isAsset)
                {
                    Call(c, FindMethod(c.GetType(), message, arg), arg);
                }
            }
        }

        #endregion

        #region The frame

        internal static void Frame()
        {
            Time.Advance();
            foreach (AsyncOperation op in Operations.ToArray())
            {
                if (op.Step())
                {
                    Operations.Remove(op);
                }
            }
            RunStarts();
            if (Time.timeScale > 0f)
            {
                // FixedUpdate and the physics step run exactly once in each frame with the frame's
                // delta, unlike Unity, which runs them zero or more times per frame on a fixed
                // timestep.
                Broadcast("FixedUpdate", true, NoArg);
                Physics2D.Simulate(Time.deltaTime);
            }
            Broadcast("Update", true, NoArg);
            RunInvokes();
            RunCoroutines(false);
            foreach (Component c in components.ToArray())
            {
                if (c is Animator animator && Running(c) && !c.gameObject.isAsset)
                {
                    animator.SendEvents();
                }
            }
            Broadcast("LateUpdate", true, NoArg);
            RunCoroutines(true);
            // Queued destroys run after the end-of-frame coroutines, so those coroutines still
            // find the objects alive, unlike Unity, which destroys them before rendering and so
            // before WaitForEndOfFrame resumes.
            RunDestroys();
            if (Host.QuitRequested && !quitSent)
            {
                quitSent = true;
                Broadcast("OnApplicationQuit", false, NoArg);
            }
            Objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        private static void RunStarts()
        {
            for (int round = 0; startQueue.Count > 0 && round < 100; round++)
            {
                Component[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Component c in batch)
                {
                    if (!c.started && Running(c))
                    {
                        c.started = true;
                        if (Send(c, "Start") is IEnumerator routine && c is MonoBehaviour mb)
                        {
                            StartCoroutine(mb, routine);
                        }
                    }
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && which(co))
                {
                    co.done = true;
                }
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    if (co.done)
                    {
                        // Who waits for this coroutine goes on in the same frame, as in the engine.
                        foreach (Coroutine waiting in coroutines.Where(c => c.waitFor == co && !c.done).ToArray())
                        {
                            Step(waiting);
                        }
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = yielded;
                co.waitFrame = Time.frameCount;
                if (yielded is WaitForSeconds wait)
                {
                    co.waitUntil = Time.timeAsDouble + wait.seconds - 1e-6;
                }
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.waitFor is WaitForEndOfFrame || endOfFrame)
            {
                return co.waitFor is WaitForEndOfFrame && endOfFrame;
            }
            switch (co.waitFor)
            {
                case WaitForSeconds _:
                    return Time.frameCount > co.waitFrame && Time.timeAsDouble >= co.waitUntil;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    // Any other yielded value resumes after Update on a later frame, so a
                    // WaitForFixedUpdate, which Unity resumes after the physics step, would also
                    // resume here after Update.
                    return Time.frameCount > co.waitFrame;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.owner.destroyed)
                {
                    co.done = true;
                }
                if (!co.done && Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        #endregion

        #region Invoke

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Delayed { target = target, method = method, time = Time.timeAsDouble + delay - 1e-6, frame = Time.frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(d => ReferenceEquals(d.target, target) && (method == null || d.method == method));
        }

        private static void RunInvokes()
        {
            foreach (Delayed d in invokes.ToArray())
            {
                if (d.target.destroyed)
                {
                    invokes.Remove(d);
                }
                else if (Time.frameCount > d.frame && Time.timeAsDouble >= d.time && invokes.Remove(d))
                {
                    if (FindMethod(d.target.GetType(), d.method, NoArg) == null)
                    {
                        Debug.LogError("Trying to Invoke method: " + d.target.GetType().Name + "." + d.method + " couldn't be called.");
                    }
                    Send(d.target, d.method);
                }
            }
        }

        #endregion

        #region Destroy and find

        internal static void QueueDestroy(Object target, float delay)
        {
            destroys.Add(new Delayed { target = target, time = Time.timeAsDouble + delay - 1e-6, frame = Time.frameCount });
        }

        private static void RunDestroys()
        {
            foreach (Delayed d in destroys.ToArray())
            {
                if (Time.timeAsDouble >= d.time && destroys.Remove(d))
                {
                    DestroyNow(d.target);
                }
            }
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy for what was awake, children with their parent.</summary>
        internal static void DestroyNow(Object target)
        {
            if (target.destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    List<GameObject> tree = Tree(go);
                    if (!go.isAsset)
                    {
                        foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToArray())
                        {
                            g.components.Where(c => c.awoken && (!(c is Behaviour b) || b.enabled)).ToList().ForEach(c => Send(c, "OnDisable"));
                        }
                        foreach (GameObject g in tree)
                        {
                            g.components.Where(c => c.awoken).ToList().ForEach(c => Send(c, "OnDestroy"));
                        }
                    }
                    go.transform.Unlink();
                    foreach (GameObject g in tree)
                    {
                        g.destroyed = true;
                        g.components.ForEach(c => c.destroyed = true);
                    }
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component c:
                    if (!c.gameObject.isAsset && c.awoken)
                    {
                        if (Running(c))
                        {
                            Send(c, "OnDisable");
                        }
                        Send(c, "OnDestroy");
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    break;
                default:
                    if (target is ScriptableObject)
                    {
                        Send(target, "OnDisable");
                        Send(target, "OnDestroy");
                    }
                    target.destroyed = true;
                    break;
            }
        }

        /// <summary>Live objects of a type on active GameObjects (FindObjectsOfType).</summary>
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        #endregion
    }
}
