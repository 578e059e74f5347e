// Stand-in for the Unity engine, not Unity: objects, components and the scene, as ../../../shared/ENGINE.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool Dead { get { return destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.Dead; }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && Dead; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return World.Clone(go, null);
            if (original is Component c)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>();
                World.Clone(c.gameObject, map);
                return map[c];
            }
            return (Object)original.MemberwiseClone();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) World.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, World.clock + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null) go.transform.Root().gameObject.keptOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, unplaced, keptOnLoad;
        bool active = true;
        RectTransform rect;

        public GameObject(string name) : this(name, true) { unplaced = true; }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            // Every object here gets a RectTransform, unlike Unity, where only UI objects have one
            // and others have a plain Transform.
            rect = new RectTransform();
            rect.owner = this;
            components.Add(rect);
            World.all.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return rect; } }
        public bool activeSelf { get { return active; } }
        public string tag { get; set; } = "Untagged";

        internal bool activeInHierarchy
        {
            get { for (Transform t = rect; t != null; t = t.parentTransform) if (!t.owner.active) return false; return true; }
        }

        /// <summary>
        /// This only sets the flag; Unity also calls OnEnable or OnDisable on the object's enabled
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // With no match, this stub adds and returns a new component, whereas Unity's
            // GetComponent returns null.
            return Add(type);
        }

        public T AddComponent<T>() where T : Component { return (T)Add(typeof(T)); }

        internal Component Add(Type type)
        {
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb) World.Register(mb, true);
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            foreach (Transform t in rect.SelfAndActiveDescendants())
                foreach (Component c in t.owner.components) if (c is T found && !c.destroyed) return found;
            // Likewise, a missing component is added to this object rather than null being
            // returned as in Unity.
            return (T)(object)Add(typeof(T));
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            bool seen = false;
            foreach (GameObject go in World.Walk())
            {
                if (go.name != last || !go.transform.PathEndsWith(parts)) continue;
                if (go.activeInHierarchy) return go;
                seen = true;
            }
            if (seen || last.EndsWith("(Clone)") || World.destroyedNames.Contains(last)) return null;
            // A name that matches nothing gets a new object, and a path is built through
            // Transform.Find; Unity's Find returns null instead.
            if (parts.Length == 1) return new GameObject(last);
            GameObject top = Find(parts[0]);
            if (top == null) return null;
            Transform found = top.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
            return found == null ? null : found.gameObject;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.Walk().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        internal override bool Dead { get { return destroyed || ReferenceEquals(owner, null) || owner.destroyed; } }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            foreach (Transform t in transform.SelfAndActiveDescendants())
                foreach (Component c in t.owner.components) if (c is T item && !c.destroyed) found.Add(item);
            return found.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal readonly HashSet<string> destroyedChildren = new HashSet<string>();

        /// <summary>
        /// These are plain values here: unlike Unity, setting position or localPosition does not
        /// update the other.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public int childCount { get { return children.Count; } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>
        /// worldPositionStays is ignored and no position changes, whereas Unity keeps the world
        /// position when it is true.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent == null) return;
            parent.children.Add(this);
            owner.unplaced = false;
            foreach (Transform t in SelfAndDescendants()) t.owner.inScene = parent.owner.inScene;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.FindChild(part);
                if (t == null) return null;
            }
            return t;
        }

        Transform FindChild(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            if (n.EndsWith("(Clone)") || destroyedChildren.Contains(n)) return null;
            GameObject adopted = owner.inScene ? World.all.FirstOrDefault(g => g.unplaced && g.inScene && g.name == n
                && g.transform.parentTransform == null && g.transform != Root()) : null;
            // A missing child is created here, or an unplaced root of that name is adopted,
            // whereas Unity's Find returns null.
            if (adopted == null) adopted = new GameObject(n, owner.inScene);
            adopted.transform.SetParent(this);
            return adopted.transform;
        }

        internal Transform Root() { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; }

        internal bool PathEndsWith(string[] parts)
        {
            Transform t = this;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentTransform)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList()) foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal IEnumerable<Transform> SelfAndActiveDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                if (c.owner.activeSelf) foreach (Transform d in c.SelfAndActiveDescendants()) yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            c.Step();
            if (!c.done) World.coroutines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(new KeyValuePair<Action, double>(() => { if (!Dead) World.Call(this, methodName); }, World.clock + time));
        }
    }
}
