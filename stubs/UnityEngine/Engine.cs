// Stand-in for the Unity engine, not Unity: the frame loop that the host (example/) drives, and the scene's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool QuitRequested { get; set; }

        public static void Frame(float dt)
        {
            World.inFrame = true;
            World.frame++;
            Time.deltaTime = dt;
            Time.timeSinceLevelLoad += dt;
            World.clock += dt;
            Input.keysDown = Input.keysPressed;
            Input.keysPressed = new HashSet<KeyCode>();
            List<MonoBehaviour> running = World.behaviours.Where(World.Runs).ToList();
            foreach (MonoBehaviour mb in running)
                if (!mb.started && World.Runs(mb)) { mb.started = true; World.Call(mb, "Start"); }
            foreach (MonoBehaviour mb in running) if (World.Runs(mb)) World.Call(mb, "Update");
            foreach (Coroutine c in World.coroutines.ToList())
            {
                if (c.owner.Dead || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready()) c.Step();
            }
            World.coroutines.RemoveAll(c => c.done);
            foreach (KeyValuePair<Action, double> due in World.invokes.Where(i => i.Value <= World.clock).ToList())
            {
                World.invokes.Remove(due);
                due.Key();
            }
            foreach (KeyValuePair<Object, double> due in World.pendingDestroys.Where(d => d.Value <= World.clock).ToList())
            {
                World.pendingDestroys.Remove(due);
                World.Remove(due.Key);
            }
            Input.keysDown = new HashSet<KeyCode>();
            World.inFrame = false;
            if (World.pendingScene >= 0) World.Load();
        }

        // The scene's objects that have no parent, for the host.
        public static GameObject[] Roots() { return World.all.Where(g => g.inScene && g.transform.parent == null).ToArray(); }

        public static void PressKey(KeyCode key) { Input.keysPressed.Add(key); }

        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in World.behaviours.ToList()) if (!mb.Dead) World.Call(mb, "OnApplicationFocus", focus);
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Action, double>> invokes = new List<KeyValuePair<Action, double>>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static HashSet<string> destroyedNames = new HashSet<string>();
        internal static long frame;
        internal static double clock;
        internal static bool inFrame;
        internal static int pendingScene = -1;

        internal static bool Runs(MonoBehaviour mb) { return !mb.Dead && mb.enabled && mb.gameObject.inScene && mb.gameObject.activeInHierarchy; }

        internal static void Call(MonoBehaviour mb, string method, params object[] args)
        {
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, args.Select(a => a.GetType()).ToArray(), null);
                if (m == null) continue;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
            }
        }

        internal static void Register(MonoBehaviour mb, bool awake)
        {
            behaviours.Add(mb);
            if (awake && mb.gameObject.inScene) Call(mb, "Awake");
        }

        // Every object of the scene, depth-first, roots in creation order.
        internal static IEnumerable<GameObject> Walk()
        {
            foreach (GameObject root in Engine.Roots())
                foreach (Transform t in root.transform.SelfAndDescendants()) yield return t.gameObject;
        }

        internal static void Remove(Object obj)
        {
            if (obj.Dead) return;
            if (obj is Component c && !(obj is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
                return;
            }
            GameObject go = obj is Component t ? t.gameObject : (GameObject)obj;
            Transform parent = go.transform.parent;
            if (parent != null) { parent.children.Remove(go.transform); parent.destroyedChildren.Add(go.name); }
            foreach (Transform d in go.transform.SelfAndDescendants().ToList())
            {
                d.gameObject.destroyed = true;
                all.Remove(d.gameObject);
                if (d.gameObject.inScene) destroyedNames.Add(d.gameObject.name);
                foreach (Component comp in d.gameObject.components) if (comp is MonoBehaviour mb) behaviours.Remove(mb);
            }
        }

        internal static void Load()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in all.Where(g => g.inScene && g.transform.parent == null && !g.keptOnLoad).ToList()) Remove(root);
            destroyedNames = new HashSet<string>();
            foreach (GameObject go in all) go.transform.destroyedChildren.Clear();
            Time.timeSinceLevelLoad = 0;
            SceneManager.Loaded(index);
        }

        internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            map = map ?? new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            // This stub makes every clone active, unlike Unity, where a clone keeps its original's
            // active state.
            copy.SetActive(true);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    if (t != typeof(MonoBehaviour))
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsInitOnly && f.Name != "parentTransform") f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            foreach (Object o in map.Values.ToList()) if (o is MonoBehaviour mb) Register(mb, true);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, true) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children.ToList()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array c = (Array)a.Clone();
                for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList c = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) c.Add(Remap(item, map));
                return c;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        long frame;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready()
        {
            object wait = routine.Current;
            if (wait is WaitForSeconds) return World.clock >= resumeAt;
            if (wait is Coroutine c) return c.done;
            return World.frame > frame;
        }

        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            frame = World.frame;
            if (routine.Current is WaitForSeconds w) resumeAt = World.clock + w.seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>
    /// Escape is the only key in this stub, whereas Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// Only buildIndex is kept here; Unity's Scene also has a name, a path and more.
        /// </summary>
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// Only Single exists in this stub; Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex)
        {
            UnityEngine.World.pendingScene = sceneBuildIndex;
            // Outside a frame, this stub loads at once and fires sceneLoaded before returning,
            // whereas Unity completes LoadScene only in the next frame. Inside a frame, the load
            // waits for the frame's end.
            if (!UnityEngine.World.inFrame) UnityEngine.World.Load();
        }

        internal static void Loaded(int index)
        {
            if (sceneLoaded != null) sceneLoaded(new Scene { buildIndex = index }, LoadSceneMode.Single);
        }
    }
}
