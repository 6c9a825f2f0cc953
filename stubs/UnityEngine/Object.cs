// A stand-in for the game engine (see README.md): objects, components and their life.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // A destroyed object equals null and is false.
        public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.m_destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object obj && this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj) Host.s_destroyQueue.Add(obj); }

        /// <summary>
        /// Here the flag is set even on a child object, where Unity keeps only root objects across
        /// loads and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).m_dontDestroy = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Live().OfType<T>().ToArray();
        }

        public static GameObject Instantiate(GameObject original)
        {
            // Nothing wakes until the whole copy stands, then it wakes at once.
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Host.s_building++;
            GameObject copy = original.CloneTree(null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from)
                    CopyFields(from, (Component)pair.Value, map);
            Host.s_building--;
            Host.WakeAll();
            return copy;
        }

        /// <summary>
        /// Every instance field without NonSerialized is copied, including private ones without
        /// SerializeField, where Unity copies only serialized fields. Remap hands back arrays and
        /// lists as they are, so clone and original share them, where Unity clones serialized
        /// collections.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute)))
                        field.SetValue(to, Remap(field.GetValue(from), map));
        }

        // A reference into the original's hierarchy points into the copy's, listeners too.
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out Object mapped))
                return mapped;
            if (value is UnityEvent unityEvent)
            {
                UnityEvent copy = new UnityEvent();
                foreach (UnityAction call in unityEvent.m_calls)
                    copy.AddListener(call.Target is Object target && map.ContainsKey(target)
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[target], call.Method)
                        : call);
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true, m_prefab, m_dontDestroy;
        public string tag = "Untagged";
        public int layer;

        // A UI object is made with typeof(RectTransform) among its components.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.s_objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            m_activeSelf = value;
            Host.WakeAll();
        }

        /// <summary>
        /// Whole names are compared, so a path with slashes matches only an object literally named
        /// that, where Unity's Find follows such a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.Live().OfType<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            Add(component);
            Host.WakeAll();
            return component;
        }

        void Add(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            Host.s_components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
                if (component is T found && component)
                    return found;
            return default(T);
        }

        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = tag;
            copy.layer = layer;
            copy.m_activeSelf = m_activeSelf;
            copy.transform.SetParent(parent, false);
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component component in m_components.Skip(1))
                map[component] = copy.AddComponent(component.GetType());
            foreach (Transform child in transform.m_children)
                child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken, m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public string tag { get { return m_gameObject.tag; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        /// <summary>
        /// Inactive objects are searched too, where Unity by default returns only components on
        /// active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        // Itself and its active descendants.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeSelf)
                return;
            found.AddRange(t.gameObject.m_components.OfType<T>());
            foreach (Transform child in t.m_children)
                Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it calls no OnEnable or OnDisable, unlike Unity's
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            Host.s_invokes.Add(new Host.Invocation { target = this, method = methodName, due = Host.s_time + time });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.s_invokes.Add(new Host.Invocation { target = this, method = methodName, due = Host.s_time + time, rate = repeatRate });
        }

        public void CancelInvoke() { Host.s_invokes.RemoveAll(i => i.target == this); }

        // Runs to its first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Step();
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;

        internal void Step()
        {
            Host.s_coroutines.Remove(this);
            frame = Host.s_frame;
            if (routine.MoveNext())
                Host.s_coroutines.Add(this);
        }
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The type is ignored, so AddComponent adds no required component here, where Unity adds it.
    /// </summary>
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
