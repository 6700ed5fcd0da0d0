/* The engine's serialization rules, shared by JsonUtility, Instantiate and the asset loader: a script's
 * serialized fields are its public or [SerializeField] fields that are not static, readonly or
 * [NonSerialized], of a serializable type (primitives, enums, strings, engine objects and values,
 * [Serializable] classes and structs, and one-level arrays and List<T> of these). */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialized
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
        /// <summary>The stand-in's own bases, whose bookkeeping is never copied.</summary>
        private static readonly HashSet<Type> bases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(object), typeof(ValueType)
        };

        internal static bool IsEngine(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The serialized fields of the game's part of a type, base classes first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out FieldInfo[] list))
            {
                var levels = new List<Type>();
                for (Type t = type; t != null && !bases.Contains(t) && !IsEngine(t); t = t.BaseType)
                {
                    levels.Insert(0, t);
                }
                list = levels.SelectMany(t => t.GetFields(Declared))
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType, false))
                    .ToArray();
                fields[type] = list;
            }
            return list;
        }

        internal static bool CanSerialize(Type t, bool inCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return !inCollection && t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), true);
            }
            if (IsList(t))
            {
                return !inCollection && CanSerialize(t.GetGenericArguments()[0], true);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition)
            {
                return false;
            }
            return IsEngine(t) || (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? string.Empty).StartsWith("System"));
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>A [Serializable] class or struct of the game's, written field by field.</summary>
        internal static bool IsPlainObject(Type t)
        {
            return !IsEngine(t) && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !IsList(t)
                && !typeof(Object).IsAssignableFrom(t) && CanSerialize(t, false);
        }

        /// <summary>What Instantiate copies: the serialized fields of the game's part of a type, and every
        /// field of the engine's part (an engine component's values), except delegates and [NonSerialized].</summary>
        internal static FieldInfo[] Copied(Type type)
        {
            if (!copied.TryGetValue(type, out FieldInfo[] list))
            {
                var result = new List<FieldInfo>(Fields(type));
                for (Type t = type; t != null && !bases.Contains(t); t = t.BaseType)
                {
                    if (IsEngine(t))
                    {
                        result.AddRange(t.GetFields(Declared).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute), false)));
                    }
                }
                list = result.ToArray();
                copied[type] = list;
            }
            return list;
        }

        /// <summary>A new instance by the parameterless constructor if there is one.</summary>
        internal static object New(Type t)
        {
            return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
