// Stand-in for Unity's engine: the player loop (EngineLoop, driven by the host), Time, coroutines with their
// yield instructions, and the object registry and lifecycle behind GameObject (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy, blank references, Instantiate, Destroy, scene unloading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Host side only: the game never calls it.
    public static class EngineLoop
    {
        // Seconds of game time per frame.
        public static float FrameStep { get; set; } = 0.1f;

        // One frame: pending Starts, Updates, coroutines, Invoke timers, animator states, next-frame actions,
        // end-of-frame coroutines, pending destroys.
        public static void Frame() { Engine.Frame(); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        // Frames until Time.time has advanced by seconds.
        public static void Wait(float seconds)
        {
            double end = Engine.now + seconds;
            while (Engine.now < end - Engine.Epsilon) Frame();
        }

        public static void NextFrame(Action action) { Engine.nextFrame.Add(action); }

        // Destroys every object (DontDestroyOnLoad ones too) at once and clears timers; registered scenes stay.
        public static void Reset() { Engine.Reset(); }

        public static IEnumerable<GameObject> AllObjects { get { return Engine.objects.FindAll(go => !go.destroyed); } }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        /// <summary>
        /// A fixed step here, the same every frame, whereas Unity's deltaTime is the measured
        /// duration of the last frame scaled by Time.timeScale.
        /// </summary>
        public static float deltaTime { get { return EngineLoop.FrameStep; } }
    }

    // Resumes once that much game time has passed.
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Resumes at the end of the frame, after the animators and next-frame actions.
    public sealed class WaitForEndOfFrame
    {
    }

    // Checked once per frame after the Updates; the coroutine resumes when keepWaiting turns false.
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    // There is no time scale here, so real time runs with the game clock.
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double until;

        public WaitForSecondsRealtime(float time) { until = Engine.now + time; }

        public override bool keepWaiting { get { return Engine.now < until - Engine.Epsilon; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting { get { return predicate(); } }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal long stamp;
        internal double until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }

    internal static class Engine
    {
        internal const double Epsilon = 1e-4;
        private const int MaxFillDepth = 4;
        private static readonly object Skip = new object();

        internal static double now;
        internal static int frame;
        private static long stamp;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static List<Action> nextFrame = new List<Action>();
        private static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        private static readonly List<Animator> animators = new List<Animator>();
        private static readonly List<Component> startQueue = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal sealed class Timer
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly double due;

            internal Timer(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }

        internal static bool Alive(Component c) { return !(c is null) && !c.destroyed && !c.gameObject.destroyed; }

        // Destroy was called on it or on an object above it (it goes at the end of the frame).
        private static bool Doomed(Component c)
        {
            if (c.doomed) return true;
            for (Transform t = c.transform; !(t is null); t = t.parent)
                if (t.gameObject.doomed) return true;
            return false;
        }

        // ---------------- frame ----------------

        internal static void Frame()
        {
            frame++;
            now += EngineLoop.FrameStep;
            RunStarts();
            // Only Update runs here; LateUpdate and FixedUpdate, which Unity also calls on enabled
            // behaviours, are never called.
            foreach (MonoBehaviour b in updaters.ToArray())
                if (Alive(b) && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            RunCoroutines(false);
            foreach (Timer t in invokes.ToArray())
            {
                if (t.due > now + Epsilon) continue;
                invokes.Remove(t);
                if (!Alive(t.owner)) continue;
                MethodInfo m = FindMethod(t.owner.GetType(), t.method, false);
                if (m is null || m.GetParameters().Length != 0)
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else
                    Invoke(t.owner, m, null);
            }
            foreach (Animator a in animators.ToArray())
                if (Alive(a) && a.enabled && a.gameObject.activeInHierarchy) a.Step();
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action action in actions)
                Guard(action);
            RunCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            updaters.RemoveAll(b => b.destroyed);
            animators.RemoveAll(a => a.destroyed);
        }

        private static void RunStarts()
        {
            for (int round = 0; startQueue.Count > 0 && round < 100; round++)
            {
                Component[] list = startQueue.ToArray();
                startQueue.Clear();
                foreach (Component c in list)
                {
                    c.startQueued = false;
                    if (!Alive(c) || Doomed(c) || !((Behaviour)c).enabled || !c.gameObject.activeInHierarchy) continue;
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---------------- magic methods ----------------

        // The method of the game's class (private too, base classes too) with that name: without a parameter, or with one when withArg.
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && found is null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.Name == name ? m.GetParameters().Length : -1;
                    if (n == (withArg ? 1 : 0)) { found = m; break; }
                    if (n == 0 || n == 1) found = found ?? m;
                }
            methods[(type, name, withArg)] = found;
            return found;
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, false);
            if (!(m is null) && m.GetParameters().Length == 0) Invoke(c, m, null);
        }

        // Runs a game method; an exception is logged and the engine goes on, as in Unity. A returned IEnumerator runs as a coroutine.
        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour b) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool SendMessage(GameObject go, string method, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo m = FindMethod(c.GetType(), method, !(arg is null));
                if (m is null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object value = arg ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
                Invoke(c, m, ps.Length == 0 ? null : new[] { value });
            }
            return received;
        }

        // ---------------- lifecycle ----------------

        // depth: how deep in a chain of blank references this component is (0 when the game adds it).
        internal static Component AddComponent(GameObject go, Type type, int depth)
        {
            if (!Addable(type))
            {
                Debug.LogError("AddComponent: cannot add a " + type.Name + " to " + go.name);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Track(c);
            // Unlike Unity, which leaves unassigned serialized references null, this fills them
            // with blank objects (child GameObjects named after the field, new assets, or empty
            // arrays and lists), nested at most MaxFillDepth levels deep.
            if (depth < MaxFillDepth && !go.destroyed) FillBlanks(c, depth);
            if (go.activeInHierarchy && Alive(c)) Activate(c);
            return c;
        }

        private static bool Addable(Type t) { return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform); }

        internal static T AddIfConcrete<T>(GameObject go)
        {
            return Addable(typeof(T)) ? (T)(object)AddComponent(go, typeof(T), 0) : default(T);
        }

        private static void Track(Component c)
        {
            if (c is Animator a) animators.Add(a);
            else if (c is MonoBehaviour b && !(FindMethod(b.GetType(), "Update", false) is null)) updaters.Add(b);
        }

        // The object became active in the hierarchy (or the component was added to an active object).
        private static void Activate(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (!Alive(b) || !b.gameObject.activeInHierarchy) return;
            }
            if (!b.enabled) return;
            Call(b, "OnEnable");
            QueueStart(b);
        }

        private static void QueueStart(Component c)
        {
            if (c.started || c.startQueued) return;
            c.startQueued = true;
            startQueue.Add(c);
        }

        // The object became inactive (or is being destroyed): OnDisable, and its coroutines stop, as in Unity.
        private static void Deactivate(Component c)
        {
            if (c is MonoBehaviour b && b.awoken && b.enabled) Call(b, "OnDisable");
            StopAll(c);
        }

        internal static void StopAll(Component c)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, c)) co.done = true;
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !Alive(b) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled)
            {
                Call(b, "OnEnable");
                QueueStart(b);
            }
            else
                Call(b, "OnDisable");
        }

        // go's activeInHierarchy changed to nowActive: so did that of its children that are active themselves.
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            List<GameObject> tree = new List<GameObject>();
            Subtree(go, tree, true);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (g.activeInHierarchy == nowActive && Alive(c))
                    {
                        if (nowActive) Activate(c);
                        else Deactivate(c);
                    }
        }

        // go and its descendants (only those active themselves when activeOnly).
        internal static void Subtree(GameObject go, List<GameObject> list, bool activeOnly)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
                if (!activeOnly || child.gameObject.activeSelf) Subtree(child.gameObject, list, activeOnly);
        }

        // ---------------- blank references ----------------

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), false);
        }

        // Null public/[SerializeField] fields of engine-object types get blank objects (children of c's object).
        private static void FillBlanks(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && f.GetValue(c) is null)
                    {
                        object blank = Blank(f.FieldType, f.Name, c.transform, depth + 1);
                        if (!(blank is null)) f.SetValue(c, blank);
                    }
        }

        private static object Blank(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                GameObject go = new GameObject(name);
                go.transform.SetParent(parent, false);
                if (type == typeof(GameObject)) return go;
                return type == typeof(Transform) ? go.transform : AddComponent(go, type, depth);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is null) return null;
                Object asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
                return Activator.CreateInstance(type);
            return null;
        }

        // ---------------- Instantiate ----------------

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                // Only a fresh instance with the new name comes back here; Unity's Instantiate
                // also copies the serialized fields of such an object, a ScriptableObject for
                // example.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            List<GameObject> tree = new List<GameObject>();
            Subtree(clone, tree, false);
            foreach (GameObject g in tree)
                foreach (Component c in g.components) Track(c);
            if (clone.activeInHierarchy)
            {
                tree.Clear();
                Subtree(clone, tree, true);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (Alive(c) && g.activeInHierarchy) Activate(c);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag };
            go.activeSelfField = source.activeSelfField;
            if (!(parent is null)) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = go;
                    go.components.Add(copy);
                    map[c] = copy;
                }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Copies the serialized fields (public or [SerializeField]) as Unity does; references into the cloned
        // hierarchy point to the clones.
        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value = CopyValue(f.GetValue(source), map, depth);
                    if (!ReferenceEquals(value, Skip)) f.SetValue(target, value);
                }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (depth >= 7) return Skip;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item = CopyValue(array.GetValue(i), map, depth + 1);
                    if (ReferenceEquals(item, Skip)) return Skip;
                    copy.SetValue(item, i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object element in (IList)value)
                {
                    object item = CopyValue(element, map, depth + 1);
                    if (ReferenceEquals(item, Skip)) return Skip;
                    copy.Add(item);
                }
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType)
            {
                bool hasDefault = !(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is null);
                object copy = hasDefault ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return Skip;
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(b, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine up to its next yield.
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = yielded;
                co.frame = frame;
                co.stamp = stamp;
                if (yielded is WaitForSeconds w) co.until = now + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame && co.stamp < stamp;
            if (endOfFrame || co.frame >= frame) return false;
            if (co.wait is WaitForSeconds) return now >= co.until - Epsilon;
            if (co.wait is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (co.wait is Coroutine other) return other.done;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            if (endOfFrame) stamp++;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co.owner)) { co.done = true; continue; }
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e) { Debug.LogException(e); co.done = true; continue; }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---------------- lookups ----------------

        internal static Object FindObjectOfType(Type type)
        {
            Component inactive = null;
            for (int i = objects.Count - 1; i >= 0; i--)
            {
                GameObject go = objects[i];
                if (go.destroyed) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                    {
                        if (go.activeInHierarchy && !Doomed(c)) return c;
                        // Unlike Unity's FindObjectOfType, which skips inactive objects, this
                        // falls back to a match on an inactive object, or on one that Destroy was
                        // called on, when no active match exists.
                        inactive = inactive ?? c;
                    }
            }
            if (!(inactive is null)) return inactive;
            // When nothing matches, this creates a GameObject named after the type and adds the
            // component to it, where Unity would return null; abstract or non-component types
            // still give null.
            return Addable(type) ? AddComponent(new GameObject(type.Name), type, 0) : null;
        }

        // ---------------- destruction and scenes ----------------

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject || obj is Component)
            {
                if (!obj.doomed) destroyQueue.Add(obj);
                obj.doomed = true;
            }
            else
                obj.destroyed = true;
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                return;
            }
            Component c = (Component)obj;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (c.gameObject.destroyed) return;
            if (c.gameObject.activeInHierarchy) Deactivate(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            StopAll(c);
            c.gameObject.components.Remove(c);
        }

        private static void DestroyTree(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Subtree(go, tree, false);
            foreach (GameObject g in tree)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) Deactivate(c);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
                    c.destroyed = true;
                    StopAll(c);
                }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                objects.Remove(g);
            }
            Transform parent = go.transform.parent;
            if (!(parent is null)) parent.children.Remove(go.transform);
        }

        // Scene change: every root object not marked DontDestroyOnLoad goes at once.
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.dontDestroyOnLoad) DestroyTree(go);
        }

        internal static void Reset()
        {
            for (int round = 0; objects.Count > 0 && round < 10; round++)
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.transform.parent is null) DestroyTree(go);
            foreach (GameObject go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            nextFrame.Clear();
            updaters.Clear();
            animators.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            now = 0;
            frame = 0;
            stamp = 0;
            SceneManager.active = default(Scene);
        }
    }
}
