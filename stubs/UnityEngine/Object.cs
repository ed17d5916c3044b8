// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// RectTransform, with Instantiate, destruction and activation as the engine does them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;

        private string m_Name;

        /// <summary>
        /// A component's name is its GameObject's.
        /// </summary>
        public string name
        {
            get { return this is Component c ? c.gameObject.name : m_Name; }
            // Setting a component's name here stores a value that the getter never reads, so the
            // GameObject keeps its old name; in Unity, setting a component's name renames its
            // GameObject.
            set { m_Name = value; }
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.m_Destroyed;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        private static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name += "(Clone)";
            foreach (Object o in map.Values)
            {
                Remap(o, map);
            }
            copy.transform.m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(copy.transform);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            if (copy.activeInHierarchy)
            {
                copy.Activate(true);
            }
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            Transform t = source.transform is RectTransform ? new RectTransform() : new Transform();
            var copy = new GameObject(source.name, t);
            copy.m_ActiveSelf = source.m_ActiveSelf;
            t.m_LocalPosition = source.transform.m_LocalPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }
                // The clone is a shallow copy of every field, private or not, and it shares lists
                // and arrays with the original; Unity's Instantiate copies only serialized fields
                // and gives the clone its own collections.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = Copy(child.gameObject, map);
                childCopy.transform.m_Parent = t;
                t.m_Children.Add(childCopy.transform);
            }
            return copy;
        }

        // A field that points inside the copied object points at the copy.
        private static void Remap(Object o, Dictionary<Object, Object> map)
        {
            if (o is GameObject || o is Transform)
            {
                return;
            }
            for (Type type = o.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value;
                    if (field.GetValue(o) is Object key && map.TryGetValue(key, out value))
                    {
                        field.SetValue(o, value);
                    }
                }
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            var go = obj as GameObject;
            // A component, or anything else that is not a GameObject, is left untouched here,
            // whereas Unity's DestroyImmediate removes a component that is passed to it.
            if (!go)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                go.Activate(false);
            }
            go.transform.parent?.m_Children.Remove(go.transform);
            go.Destroy();
        }

        /// <summary>
        /// Every component or object of type T on an active object.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.s_All)
            {
                if (go.activeInHierarchy)
                {
                    // Only components are searched, so asking for GameObject gives an empty array
                    // here; Unity returns the active GameObjects.
                    foreach (Component c in go.m_Components)
                    {
                        if (c is T)
                        {
                            found.Add(c as T);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // This stand-in has one scene, which is never unloaded.
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string name, params Type[] components)
            : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform())
        {
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
            t.gameObject = this;
            m_Components.Add(t);
            s_All.Add(this);
        }

        /// <summary>
        /// The first active object with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // The name must match as a whole, so a path with slashes finds only an object named
            // exactly that; Unity's Find also follows a hierarchy path.
            return s_All.Find(go => go.name == name && go.activeInHierarchy);
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf)
            {
                return;
            }
            bool parentActive = transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy;
            m_ActiveSelf = value;
            if (parentActive)
            {
                Activate(value);
            }
        }

        // Sends Awake and OnEnable, or OnDisable, to this object and the children that follow it.
        internal void Activate(bool active)
        {
            foreach (Component c in m_Components.ToArray())
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null && !behaviour.m_Destroyed)
                {
                    if (active)
                    {
                        behaviour.Enable();
                    }
                    else
                    {
                        behaviour.Disable();
                    }
                }
            }
            foreach (Transform child in transform.m_Children.ToArray())
            {
                if (child.gameObject.m_ActiveSelf)
                {
                    child.gameObject.Activate(active);
                }
            }
        }

        internal void Destroy()
        {
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.Destroy();
            }
            foreach (Component c in m_Components)
            {
                var behaviour = c as MonoBehaviour;
                if (behaviour != null)
                {
                    if (behaviour.m_Awoken)
                    {
                        behaviour.Send("OnDestroy");
                    }
                    MonoBehaviour.s_All.Remove(behaviour);
                }
                c.m_Destroyed = true;
            }
            m_Destroyed = true;
            s_All.Remove(this);
        }

        internal void Attach(Component c)
        {
            m_Components.Add(c);
            var behaviour = c as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.m_Awoken = false;
                behaviour.m_Started = false;
                MonoBehaviour.s_All.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour)
            {
                ((MonoBehaviour)c).Enable();
            }
            return c;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_Components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    /// <summary>
    /// Position is the parent's position plus localPosition; parents neither rotate nor scale
    /// their children here.
    /// </summary>
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;

        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        /// <summary>
        /// Keeps the world position, and sends the activation messages that the move brings.
        /// </summary>
        public void SetParent(Transform parent)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 world = position;
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
            position = world;
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.Activate(!wasActive);
            }
        }
    }

    /// <summary>
    /// A UI transform; its anchoredPosition is its localPosition.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
