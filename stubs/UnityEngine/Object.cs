// Stand-in for the Unity engine, written from this project's calls: Object (fake null, Destroy, FindObjectOfType),
// GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;
        internal bool destroyPending;
        static int s_NextId;
        internal readonly int id = ++s_NextId;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        static bool IsAlive(Object o) => (object)o != null && !o.destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xa = IsAlive(x), ya = IsAlive(y);
            if (!xa || !ya) return !xa && !ya;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && !IsAlive(this));
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj) || obj.destroyPending) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            // Destruction waits for the frame's end only while a frame is running. Called outside
            // a frame, the object is destroyed at once, so it compares equal to null right after
            // this call. Unity always defers Destroy to the end of the current frame.
            if (Engine.inFrame) { obj.destroyPending = true; Engine.pendingDestroy.Add(obj); }
            else Engine.DestroyNow(obj);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.AllObjectsInOrder())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal SceneData sceneData;   // set on root objects; children take their root's
        bool m_ActiveSelf = true;

        /// <summary>
        /// Any int is stored as given. Unity rejects layers outside 0 to 31 with an error. A larger
        /// value still reaches the physics layer mask test, where the shift count wraps.
        /// </summary>
        public int layer;
        /// <summary>
        /// The tag is a plain field that takes any string. Unity throws when a tag is set that is
        /// not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            this.components.Add(m_Transform);
            Engine.RegisterNewObject(this);
            foreach (Type t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here. In Unity, calling SetActive on a
            // destroyed GameObject throws MissingReferenceException.
            if (m_ActiveSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.ActivateTree(this);
            else if (was && !now) Engine.DeactivateTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform r) return r;
                var rt = new RectTransform();
                components[components.IndexOf(m_Transform)] = rt;
                rt.TakeOver(m_Transform);
                m_Transform = rt;
                return rt;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Serialization.InitFields(c);
            c.m_GameObject = this;
            components.Add(c);
            if (activeInHierarchy) Engine.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            // A destroyed object answers null here instead of throwing. Unity throws
            // MissingReferenceException when GetComponent is called on a destroyed GameObject.
            if (destroyed) return null;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); Collect(this, l); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Subtree(includeInactive))
                foreach (Component c in go.components) if (!c.destroyed && c is T t) return t;
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            foreach (GameObject go in Subtree(includeInactive)) Collect(go, l);
            return l.ToArray();
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform p = m_Transform; p != null; p = p.m_Parent)
            {
                if (!includeInactive && !p.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in p.m_GameObject.components) if (!c.destroyed && c is T t) return t;
            }
            return default;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (Transform p = m_Transform; p != null; p = p.m_Parent)
                if (includeInactive || p.m_GameObject.activeInHierarchy) Collect(p.m_GameObject, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> l)
        {
            foreach (Component c in go.components) if (!c.destroyed && c is T t) l.Add(t);
        }
        IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                var ch = go.m_Transform.children;
                for (int i = ch.Count - 1; i >= 0; i--)
                    if (includeInactive || ch[i].m_GameObject.m_ActiveSelf) stack.Push(ch[i].m_GameObject);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken, enableSent;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>();

        // Engine hooks for built-in components (particles, audio, physics).
        internal virtual bool engineEnabled => true;
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (destroyed || m_GameObject == null || !awoken || !m_GameObject.activeInHierarchy) return;
                if (value) Engine.SendEnable(this); else Engine.SendDisable(this);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
        internal override bool engineEnabled => m_Enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.InitFields(so);
            so.name = "";
            Engine.SendMessage(so, "Awake");
            Engine.SendMessage(so, "OnEnable");
            return so;
        }
    }
}
