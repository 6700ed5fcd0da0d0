/* Instantiate: copies a GameObject tree with its components and their serialized fields (plain values
 * deep-copied, references into the tree pointed at the copy, outside references kept), then makes the
 * copy live (Awake/OnEnable). */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>Returned for a value that is not copied: the copy keeps what its constructor gave.</summary>
        private static readonly object Skip = new object();

        internal static Object Instantiate(Object original, string name = null)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>();
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                GameObject copy = Clone(source, map);
                copy.name = name ?? source.name + "(Clone)";
                World.Place(copy);
                return map[original];
            }
            Object asset = Object.Create(original.GetType(), original.name + "(Clone)");
            CopyFields(original, asset, map, 0);
            (asset as ScriptableObject)?.Awaken();
            return asset;
        }

        /// <summary>An asset copy of the tree (no messages yet); map holds each original object's copy.</summary>
        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            bool building = World.BuildingAsset;
            World.BuildingAsset = true;
            try
            {
                var pairs = new List<Component>();
                GameObject copy = CopyTree(original, null, map, pairs);
                foreach (Component c in pairs)
                {
                    CopyFields(c, map[c], map, 0);
                }
                return copy;
            }
            finally
            {
                World.BuildingAsset = building;
            }
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.SetActive(source.activeSelf);
            if (source.transform is RectTransform)
            {
                go.UseRectTransform();
            }
            go.transform.CopyValues(source.transform);
            go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var copy = (Component)Serialized.New(c.GetType());
                copy.Attach(go);
                go.components.Add(copy);
                if (c is Behaviour behaviour)
                {
                    ((Behaviour)copy).enabled = behaviour.enabled;
                }
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (var field in Serialized.Copied(from.GetType()))
            {
                object value = Copy(field.GetValue(from), map, depth);
                if (value != Skip)
                {
                    field.SetValue(to, value);
                }
            }
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                // A null field stays null in the copy here, while Unity's serializer gives a null
                // string, array, list or plain serializable class field a new empty value instead.
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || (type.IsValueType && Serialized.IsEngine(type)))
            {
                return value;
            }
            if (depth > 10 || !Serialized.CanSerialize(type, false))
            {
                return Skip;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = Copy(array.GetValue(i), map, depth + 1);
                    if (item == Skip)
                    {
                        return Skip;
                    }
                    copy.SetValue(item, i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object entry in list)
                {
                    object item = Copy(entry, map, depth + 1);
                    if (item == Skip)
                    {
                        return Skip;
                    }
                    copy.Add(item);
                }
                return copy;
            }
            object plain = Serialized.New(type);
            CopyFields(value, plain, map, depth + 1);
            return plain;
        }
    }
}
