// Stand-in for the Unity engine: the player loop, the message methods, coroutines, Instantiate and
// Destroy. Engine's public members are the host's (example/ and the tests), as Unity's player is.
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
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static bool mouseDown, mouseUp;
        internal static Vector3 mousePosition;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static GameObject mouseTarget;

        /// <summary>Empties the scene, the clock, the input, PlayerPrefs and the stand-in store, as a fresh start of the player.</summary>
        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); keysDown.Clear();
            frame = 0; mouseDown = mouseUp = false; mouseTarget = null;
            PlayerPrefs.DeleteAll();
            SceneManager.Reset();
            Application.hasQuit = false;
            Purchasing.StandInStore.Reset();
        }

        /// <summary>The live objects of the scene and of those kept across scenes.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        /// <summary>Takes a host-built object out of the scene: none of its methods run, only its clones live.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Runs one frame: Awake and OnEnable of new objects, Start, mouse messages, Update, coroutines, then destroys and scene loads.</summary>
        public static void Frame()
        {
            frame++;
            List<Component> live = Live();
            foreach (Component c in live) Wake(c);
            live = Live();
            foreach (MonoBehaviour m in live.OfType<MonoBehaviour>())
                if (Runs(m) && !m.started)
                {
                    m.started = true;
                    StartCoroutineIfAny(m, Call(m, "Start"));
                }
            MouseMessages();
            foreach (MonoBehaviour m in live.OfType<MonoBehaviour>())
                if (Runs(m) && m.started) Call(m, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.lastFrame < frame && co.Ready()) Step(co);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        /// <summary>Runs frames until the given number of seconds has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Presses the pointer on a world point for one frame and releases it on the next.</summary>
        public static void Tap(Vector3 world) { Drag(world, world, 0); }

        public static void Tap(GameObject target) { Tap(target.transform.position); }

        /// <summary>Presses on one world point, moves to another over some frames and releases there.</summary>
        public static void Drag(Vector3 from, Vector3 to, int moves = 10)
        {
            mousePosition = Camera.main.WorldToScreenPoint(from);
            mouseDown = true;
            Frame();
            mouseDown = false;
            for (int i = 1; i <= moves; i++)
            {
                mousePosition = Camera.main.WorldToScreenPoint(from + (to - from) * ((float)i / moves));
                Frame();
            }
            mouseUp = true;
            Frame();
            mouseUp = false;
        }

        /// <summary>Holds a key down for one frame.</summary>
        public static void Press(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
            keysDown.Clear();
        }

        /// <summary>Types into the last keyboard opened and closes it, done or cancelled.</summary>
        public static void Type(string text, bool cancel = false)
        {
            TouchScreenKeyboard k = TouchScreenKeyboard.last;
            k.text = text;
            k.done = true;
            k.wasCanceled = cancel;
        }

        static List<Component> Live()
        {
            return objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed).ToList();
        }

        static bool Runs(MonoBehaviour m) { return !m.destroyed && m.awoken && m.enabled && m.gameObject.activeInHierarchy; }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed || c.gameObject.prefab || !c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
            if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.prefab) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!active)
                {
                    if (c is MonoBehaviour m) StopCoroutines(m);
                    if (c.awoken && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
                }
                else if (!c.awoken) Wake(c);
                else if (!(c is Behaviour b) || b.enabled) Call(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.selfActive) ActiveChanged(child.gameObject, active);
        }

        static void MouseMessages()
        {
            if (mouseDown)
            {
                Vector3 p = Camera.main.ScreenToWorldPoint(mousePosition);
                // Only an enabled BoxCollider2D can take mouse messages here, and only the first
                // one on each object, because GetComponent returns one. Of several hits, the
                // object with the lowest transform z wins. Unity instead sends OnMouseDown,
                // OnMouseUp and OnMouseDrag to any collider under the pointer, 2D or 3D.
                mouseTarget = objects.Where(g => !g.destroyed && g.activeInHierarchy)
                    .Select(g => g.GetComponent<BoxCollider2D>()).Where(b => b != null && b.enabled)
                    .Where(b => { Bounds bb = b.bounds; p.z = bb.center.z; return bb.Contains(p); })
                    .OrderBy(b => b.transform.position.z).Select(b => b.gameObject).FirstOrDefault();
                SendMouse("OnMouseDown");
            }
            else if (mouseUp)
            {
                SendMouse("OnMouseUp");
                mouseTarget = null;
            }
            else SendMouse("OnMouseDrag");
        }

        static void SendMouse(string message)
        {
            if (mouseTarget == null || !mouseTarget.activeInHierarchy) return;
            foreach (MonoBehaviour m in mouseTarget.GetComponents<MonoBehaviour>())
                if (m.awoken) StartCoroutineIfAny(m, Call(m, message));
        }

        static void EndOfFrame()
        {
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue) DestroyNow(o);
            SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                go.destroyed = true;
                objects.Remove(go);
                go.transform.SetParentKeepLocal(null);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.awoken && active && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour m) StopCoroutines(m);
        }

        // ---- message methods, found by name through the class chain, private ones included

        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = found;
        }

        /// <summary>Calls a message method if the object has it; an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static object Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(c.GetType().Name + "." + name + ": " + e.InnerException); return null; }
        }

        static void StartCoroutineIfAny(MonoBehaviour m, object result)
        {
            if (result is IEnumerator e) StartCoroutine(m, e);
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)owner) co.done = true;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            co.wait = null;
            while (!co.done)
            {
                if (co.owner.destroyed || co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(co.owner.GetType().Name + " coroutine: " + e); co.done = true; return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                co.wait = y;
                return;
            }
        }

        // ---- Instantiate: clones a hierarchy, copying public fields and pointing references into it at the copies

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.transform.localPosition = source.transform.position;
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c) Wake(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { selfActive = source.selfActive };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParentKeepLocal(copy.transform);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            Assembly engine = typeof(Engine).Assembly;
            // Every public field of a game class is copied, including fields marked NonSerialized
            // and fields of types Unity cannot serialize, such as a Dictionary, whose reference is
            // then shared. Private fields marked SerializeField are not copied and keep their
            // defaults. Unity's Instantiate copies only serialized fields, SerializeField privates
            // included, and leaves NonSerialized fields at their initial values.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || t.Assembly == engine)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int lastFrame;
        internal bool done;

        internal bool Ready()
        {
            if (wait is WaitForSeconds) return Time.time >= until - 0.0001f;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            if (wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A coroutine that yields it waits, from the next frame on, until keepWaiting is false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
