/* Stand-in for UnityEngine.GameObject: a named node with a Transform, components, tag, layer and an
 * active flag. Objects made while a prefab is built are assets: they get no messages until cloned. */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal int sceneIndex;
        private bool active = true;
        private Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, World.BuildingAsset)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (!asset)
            {
                World.Register(this);
            }
        }

        /// <summary>
        /// Any string is stored as the tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (!isAsset && was != activeInHierarchy)
            {
                World.ActiveChanged(this, !was);
            }
        }

        /// <summary>Calls the named method on every component of this active object (a test's way to deliver
        /// a message such as OnTriggerEnter2D).</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy && !isAsset)
            {
                foreach (Component c in components.ToArray())
                {
                    World.Send(c, methodName, value);
                }
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && needed != componentType && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                return componentType == typeof(RectTransform) ? UseRectTransform() : ownTransform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            components.Add(component);
            if (!isAsset)
            {
                World.Register(component);
                if (activeInHierarchy)
                {
                    World.Activate(component);
                }
            }
            return component;
        }

        /// <summary>Replaces the plain Transform by a RectTransform that keeps its place, parent and children.</summary>
        internal RectTransform UseRectTransform()
        {
            if (ownTransform is RectTransform rect)
            {
                return rect;
            }
            rect = new RectTransform();
            rect.Attach(this);
            rect.TakeOver(ownTransform);
            components[components.IndexOf(ownTransform)] = rect;
            ownTransform.destroyed = true;
            ownTransform = rect;
            if (!isAsset)
            {
                World.Register(rect);
            }
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>The component whose type, or one of its base types, has this name.</summary>
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && IsNamed(c.GetType(), type));
        }

        private static bool IsNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == name || t.FullName == name)
                {
                    return true;
                }
            }
            return false;
        }

        internal T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        }

        internal Component[] GetComponents(Type type)
        {
            return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)InChildren(typeof(T), includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        private IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            foreach (Component c in GetComponents(type))
            {
                yield return c;
            }
            foreach (Transform child in ownTransform.children.ToArray())
            {
                foreach (Component c in child.gameObject.InChildren(type, includeInactive))
                {
                    yield return c;
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentsInParent<T>().FirstOrDefault();
        }

        /// <summary>Components of this object and its parents, nearest first; active objects only unless asked.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    found.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return found.ToArray();
        }

        #endregion

        #region Finding

        /// <summary>An active object by name, or by a path of names ("Parent/Child", "/Root/Child").</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.TrimStart('/').Split('/');
            foreach (GameObject go in World.Objects.ToArray())
            {
                if (go.activeInHierarchy && go.name == path[path.Length - 1] && go.MatchesPath(path, name.StartsWith("/")))
                {
                    return go;
                }
            }
            return null;
        }

        private bool MatchesPath(string[] path, bool fromRoot)
        {
            Transform t = ownTransform;
            for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != path[i])
                {
                    return false;
                }
            }
            return !fromRoot || t == null;
        }

        /// <summary>
        /// A tag that is not defined finds nothing here and gives null, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return World.Objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, where Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.Objects.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        #endregion
    }
}
