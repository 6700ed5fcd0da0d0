/*
 * Keeps a static table of the concrete subclasses of T, keyed by last namespace segment and class
 * name, and creates instances by key. AutoRegister scans every loaded assembly and feeds Register.
 * Instantiate works only after registration, and Clean or unregistering the last type makes it
 * throw again.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Debug;
using System.Linq;

namespace ElmeNex.Core.Utils
{
    internal class RegisterHelper<T> where T : class
    {
        public delegate string GetRegisterName(string family, Type serializerType);

        /// <summary>
        /// The outer key is always typeof(T), and a static field of a generic class is already
        /// separate for each T.
        /// </summary>
        static readonly Dictionary<Type, Dictionary<string, Type>> m_Types = new Dictionary<Type, Dictionary<string, Type>>();

        public static void AutoRegister()
        {
            Type type = typeof(T);
            Logger.LogInfo(LogLevel.INFO, "<color=yellow>[RegisterHelper] - AutoRegister</color>: Registering All types for: <color=yellow>{0}</color>", type.Name);
            foreach (var asseblea in AppDomain.CurrentDomain.GetAssemblies())
            {
                // IsSubclassOf leaves out T itself, and abstract types, which Activator cannot
                // create, are skipped.
                foreach (var derivedType in asseblea.GetTypes().Where(t => t.IsSubclassOf(type) && !t.IsAbstract))
                {
                    RegisterHelper<T>.Register(derivedType);
                }
            }
		}

        public static void Clean()
        {
            m_Types.Clear();
        }

        public static void Register(Type item)
        {
            string key = GetName(item);
            Logger.LogInfo(LogLevel.DEBUG, "<color=yellow>[RegisterHelper] - Register</color>: Registering type: {0} as <color=yellow>{1}</color>", item, key);
            Type destype = typeof(T);
            if (!m_Types.ContainsKey(destype))
                m_Types.Add(destype, new Dictionary<string, Type>(1));
            // Two types with the same last namespace segment and class name collide here: the
            // first one registered is kept, and the later one is only logged.
            if (!m_Types[destype].ContainsKey(key))
            {
                m_Types[destype].Add(key, item);
            }
            else
            {
				Logger.LogError("<color=red>[RegisterHelper] - Register</color>: Already have type: {0} as <color=red>{1}</color> ... Skiping!", item, key);
            }
        }

        public static T Instantiate(string family, GetRegisterName func = null)
        {
            Type destype = typeof(T);
            if (!m_Types.ContainsKey(destype))
                throw new InvalidProgramException(string.Format("[RegisterHelper] - Instantiate: Invalid parent type {0}", destype));
            Dictionary<string,Type> types = m_Types[destype];
            // Without func, family is ignored and the key is built from T itself, so T in
            // namespace A.B named Base gives the key B.Base.
            string key = func != null ? func(family, destype) : GetName(destype);
            if (!types.ContainsKey(key))
                throw new InvalidProgramException(string.Format("[RegisterHelper] - Instantiate: Invalid child type {0}", key));
            // The registered type needs a parameterless constructor for Activator to build it.
            return Activator.CreateInstance(types[key]) as T;
        }

        public static void UnRegister(System.Type item)
        {
            string key = GetName(item);
            Logger.LogInfo(LogLevel.DEBUG, "<color=yellow>[RegisterHelper] - UnRegister</color>: Unregistering type: {0} as <color=yellow>{1}</color>", item, key);
            Type destype = typeof(T);
            if (m_Types.ContainsKey(destype))
            {
                if (m_Types[destype].ContainsKey(key))
                {
                    m_Types[destype].Remove(key);
                    // Dropping the emptied table means the next Instantiate throws the parent-type
                    // error rather than the child-type one.
                    if (m_Types[destype].Count == 0)
                        m_Types.Remove(destype);
                }
                else
                {
                    Logger.LogError("<color=red>[RegisterHelper] - UnRegister</color>: Can´t find type {0} as <color=red>{1}</color>", item, key);
                }
            }
            else
            {
				Logger.LogError("<color=red>[RegisterHelper] - UnRegister</color>: Can´t find type {0}", item);
            }
        }

        /// <summary>
        /// Enemy in namespace A.B gives the key B.Enemy.
        /// </summary>
        private static string	GetName(System.Type item) { return string.Format("{0}.{1}", (item.Namespace ?? string.Empty).Split('.').Last(), item.Name); }
	}
}
