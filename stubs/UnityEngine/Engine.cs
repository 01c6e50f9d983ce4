// Stand-in for the Unity engine: the player loop and the calls a host needs. A scene is built with no
// callback running, then started (Awake and OnEnable for every active component, Start before its
// first Update); a tick advances Time.time by a fixed step and runs Starts, Updates, tweens,
// coroutines, Invokes, then destroys; clicks, pointer down / up and keys reach the scripts the way
// Unity's EventSystem and physics raycast send them; Instantiate copies objects by Unity's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static double step = 0.02;
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<string> printed = new List<string>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static TextWriter log = Console.Error;
        public static bool quit;
        // Whether a frame lasts step seconds of real time, as on a player; tests run frames at once.
        public static bool realTime;
        public static int activeScene = -1;
        // Fingers on the screen in the coming frame.
        public static int touches;

        internal static long frame;
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static Vector3 mousePosition;
        internal static bool mouseDownNow;
        internal static int touchesNow;
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();

        class Timer
        {
            public Object owner;
            public string method;
            public Action action;
            public double due;
            public float rate;
        }

        // Unity runs continuations of awaited tasks on the main thread, within the frame.
        sealed class MainThread : SynchronizationContext
        {
            readonly Queue<Action> queue = new Queue<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue)
                    queue.Enqueue(() => d(state));
            }

            public void Run()
            {
                while (true)
                {
                    Action next;
                    lock (queue)
                    {
                        if (queue.Count == 0)
                            return;
                        next = queue.Dequeue();
                    }
                    Engine.Run(next);
                }
            }
        }

        static List<GameObject> roots = new List<GameObject>();
        static readonly List<GameObject> kept = new List<GameObject>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MainThread mainThread = new MainThread();
        static int building, pendingScene = -1;
        static bool ticking, mouseDownNext;
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static GameObject pressed;

        internal static double Now { get { return frame * step + 1e-9; } }

        // ---- the host's calls ----

        // Runs build with no callback: what it creates starts when its scene loads, or is a prefab.
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
        }

        /// <summary>
        /// Outside a tick the scene loads at once, unlike Unity's SceneManager.LoadScene, which
        /// finishes loading in the next frame.
        /// </summary>
        public static void LoadScene(int index)
        {
            if (ticking)
                pendingScene = index;
            else
                Load(index);
        }

        static void Load(int index)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            roots = new List<GameObject>();
            activeScene = index;
            Build(scenes[index]);
            foreach (GameObject go in roots.ToArray())
                Deserialize(go);
            foreach (GameObject go in roots.ToArray())
                Refresh(go);
        }

        public static void Tick()
        {
            if (realTime)
                Thread.Sleep(TimeSpan.FromSeconds(step));
            SynchronizationContext.SetSynchronizationContext(mainThread);
            ticking = true;
            // Every frame lasts exactly step seconds of game time, where in Unity the frame
            // length, and so Time.deltaTime, varies.
            frame++;
            mouseDownNow = mouseDownNext;
            mouseDownNext = false;
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            touchesNow = touches;
            foreach (MonoBehaviour mb in live.ToArray())
            {
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Only Start and Update reach the scripts each frame; FixedUpdate and LateUpdate are
            // never called, unlike Unity, which calls both.
            foreach (MonoBehaviour mb in live.ToArray())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled)
                    Call(mb, "Update");
            DG.Tweening.DOTween.Step((float)step);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co))
                    Resume(co);
            foreach (Timer t in timers.ToArray())
                if (timers.Contains(t) && t.due <= Now)
                    Fire(t);
            mainThread.Run();
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
            ticking = false;
            mouseDownNow = false;
            keysNow.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / step); i < n && !quit; i++)
                Tick();
        }

        // A tap on target: pointer down and up where the mouse is.
        public static bool Click(GameObject target)
        {
            return PointerDown(target, mousePosition) | PointerUp(target, mousePosition);
        }

        public static bool PointerDown(GameObject target, Vector2 screen)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            mousePosition = screen;
            mouseDownNext = true;
            bool hit = false;
            if (Raycast(target))
            {
                pressed = target;
                // Each handler gets a PointerEventData made with no arguments, unlike Unity, whose
                // event carries the pointer's position and button.
                Execute<IPointerDownHandler>(target, h => h.OnPointerDown(new PointerEventData()));
                hit = true;
            }
            // This collider has no size, so any press on the target reaches OnMouseDown; Unity's
            // physics raycast hits a collider only where it lies under the pointer.
            BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
            if (collider != null && collider.isActiveAndEnabled)
            {
                foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToArray())
                    Call(mb, "OnMouseDown");
                hit = true;
            }
            return hit;
        }

        public static bool PointerUp(GameObject target, Vector2 screen)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            mousePosition = screen;
            GameObject down = pressed;
            pressed = null;
            if (down == null)
                return false;
            // No OnMouseUp or OnMouseUpAsButton reaches scripts on a collider here, though Unity
            // sends them after OnMouseDown.
            Execute<IPointerUpHandler>(down, h => h.OnPointerUp(new PointerEventData()));
            if (down == target && Raycast(target))
                Execute<IPointerClickHandler>(target, h => h.OnPointerClick(new PointerEventData()));
            return true;
        }

        public static void Key(KeyCode key)
        {
            keysNext.Add(key);
        }

        // A new player: every object gone, time back to 0.
        public static void Reset()
        {
            foreach (GameObject go in roots.Concat(kept).ToArray())
                DestroyNow(go);
            roots.Clear();
            kept.Clear();
            live.Clear();
            coroutines.Clear();
            timers.Clear();
            destroyQueue.Clear();
            DG.Tweening.DOTween.Clear();
            printed.Clear();
            errors.Clear();
            frame = 0;
            quit = false;
            activeScene = pendingScene = -1;
            pressed = null;
        }

        internal static void Print(string line)
        {
            printed.Add(line);
            Console.WriteLine(line);
        }

        // ---- lifecycle ----

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Fail(e);
            }
        }

        internal static void Fail(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null)
                e = t.InnerException;
            errors.Add(e);
            log.WriteLine(e);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        // Callbacks are found by name, private ones too, as Unity does.
        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m != null)
                Run(() =>
                {
                    if (m.Invoke(mb, null) is IEnumerator routine)
                        StartCoroutine(mb, routine);
                });
        }

        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed || go.asset)
                return;
            foreach (Component c in go.components.ToArray())
                Refresh(c);
            foreach (Transform t in go.transform.children.ToArray())
                Refresh(t.gameObjectValue);
        }

        internal static void Refresh(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (building > 0 || mb == null || mb.destroyed || mb.gameObjectValue.asset)
                return;
            if (mb.enableCalled && !mb.isActiveAndEnabled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
            if (!mb.gameObjectValue.activeInHierarchy)
            {
                foreach (Coroutine co in coroutines.Where(co => co.owner == mb).ToArray())
                    StopCoroutine(co);
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                live.Add(mb);
                Call(mb, "Awake");
            }
            if (!mb.enableCalled && mb.isActiveAndEnabled && !mb.destroyed)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                if (go.transform.parentValue == null)
                    RootsOf(go).Remove(go);
                else
                    go.transform.parentValue.children.Remove(go.transform);
                Kill(go);
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                Kill(c);
                c.gameObjectValue.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Kill(c);
            foreach (Transform t in go.transform.children.ToArray())
                Kill(t.gameObjectValue);
            go.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                    Call(mb, "OnDestroy");
                foreach (Coroutine co in coroutines.Where(co => co.owner == mb).ToArray())
                    StopCoroutine(co);
                CancelInvokes(mb);
                live.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- scenes and hierarchy ----

        internal static void AddRoot(GameObject go)
        {
            roots.Add(go);
        }

        internal static List<GameObject> RootsOf(GameObject go)
        {
            Transform t = go.transform;
            while (t.parentValue != null)
                t = t.parentValue;
            return kept.Contains(t.gameObjectValue) ? kept : roots;
        }

        internal static void KeepOnLoad(GameObject go)
        {
            while (go.transform.parentValue != null)
                go = go.transform.parentValue.gameObjectValue;
            if (roots.Remove(go))
                kept.Add(go);
        }

        internal static void MarkAsset(GameObject go, bool asset)
        {
            go.asset = asset;
            foreach (Transform t in go.transform.children)
                MarkAsset(t.gameObjectValue, asset);
        }

        // "/a/b" from the roots; "a/b" or "a" anywhere; active objects only.
        internal static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in roots.Concat(kept).ToArray())
            {
                Transform found = Find(root.transform, parts, name.StartsWith("/"));
                if (found != null)
                    return found.gameObjectValue;
            }
            return null;
        }

        static Transform Find(Transform t, string[] parts, bool fromRoot)
        {
            if (!t.gameObjectValue.activeInHierarchy)
                return null;
            if (t.name == parts[0])
            {
                Transform found = parts.Length == 1 ? t : t.Find(string.Join("/", parts.Skip(1)));
                if (found != null && found.gameObjectValue.activeInHierarchy)
                    return found;
            }
            if (!fromRoot)
            {
                foreach (Transform child in t.children.ToArray())
                {
                    Transform found = Find(child, parts, false);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        // ---- input ----

        // Unity's EventSystem reaches an object active in the hierarchy whose Graphic is a raycast target.
        static bool Raycast(GameObject go)
        {
            // In Unity no UI event is sent when the scene has no EventSystem, and the topmost
            // raycast target under the pointer gets it; here only an inactive root named
            // EventSystem blocks the event, and the object the host names receives it whatever
            // lies above it.
            if (roots.Concat(kept).Any(r => r.name == "EventSystem" && !r.activeSelfValue))
                return false;
            Graphic g = go.GetComponent<Graphic>();
            return g != null && g.raycastTarget && g.isActiveAndEnabled;
        }

        // The first object up the hierarchy that handles the event gets it.
        static bool Execute<T>(GameObject go, Action<T> send)
        {
            for (Transform t = go.transform; t != null; t = t.parentValue)
            {
                T[] handlers = t.gameObjectValue.components.Where(c => c is T && c is Behaviour b && b.isActiveAndEnabled).Cast<T>().ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (T h in handlers)
                    Run(() => send(h));
                return true;
            }
            return false;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObjectValue.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null)
                return;
            co.done = true;
            coroutines.Remove(co);
        }

        static void Resume(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    StopCoroutine(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Fail(e);
                    StopCoroutine(co);
                    return;
                }
                if (co.done)
                    return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = top.Current;
                co.sinceFrame = frame;
                co.until = top.Current is WaitForSeconds w ? Now + w.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            // A coroutine never resumes in the frame it yielded in, so one that yields
            // WaitForEndOfFrame carries on in the next frame, where Unity resumes it at the end of
            // the same frame.
            if (frame <= co.sinceFrame)
                return false;
            if (co.waitingFor is Coroutine other)
                return other.done;
            if (co.waitingFor is CustomYieldInstruction custom)
                return !custom.keepWaiting;
            return Now >= co.until;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeatRate)
        {
            timers.Add(new Timer { owner = mb, method = method, due = Now + time, rate = repeatRate });
        }

        internal static void After(Object owner, float delay, Action action)
        {
            timers.Add(new Timer { owner = owner, action = action, due = Now + delay, rate = -1 });
        }

        internal static void CancelInvokes(MonoBehaviour mb)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, mb) && t.method != null);
        }

        static void Fire(Timer t)
        {
            if (t.rate > 0 && !t.owner.destroyed)
                t.due += t.rate;
            else
                timers.Remove(t);
            if (t.owner.destroyed)
                return;
            if (t.action != null)
                Run(t.action);
            else
                Call((MonoBehaviour)t.owner, t.method);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObjectValue;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            copy.transform.parentValue = parent;
            if (parent == null)
                roots.Add(copy);
            else
                parent.children.Add(copy.transform);
            if (worldPositionStays)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            MarkAsset(copy, false);
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, false) { activeSelfValue = source.activeSelfValue };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObjectValue = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
            {
                Transform t = CopyTree(child.gameObjectValue, map).transform;
                t.parentValue = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        // A scene or prefab is what the editor serialized: a script's lists, strings and serializable
        // classes are never null.
        internal static void Deserialize(GameObject go)
        {
            foreach (Component c in go.components)
                CopyFields(c, c, new Dictionary<Object, Object>(), false);
            foreach (Transform t in go.transform.children)
                Deserialize(t.gameObjectValue);
        }

        // The engine's own components keep all their state; a script keeps what Unity serializes.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map, bool withEngine = true)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour))
                    continue;
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine ? withEngine : JsonUtility.Serialized(f) && JsonUtility.Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, engine));
            }
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, bool engine)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (v is Events.UnityEventBase e)
                return e.CopyFor(map);
            if (v == null && !engine && !typeof(Object).IsAssignableFrom(type))
                v = type == typeof(string) ? string.Empty : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type, true);
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            Type element = JsonUtility.ElementType(v.GetType());
            if (v is Array array)
            {
                Array a = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                    a.SetValue(CopyValue(array.GetValue(i), element, map, engine), i);
                return a;
            }
            if (element != null)
            {
                IList list = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in (IList)v)
                    list.Add(CopyValue(item, element, map, engine));
                return list;
            }
            if (engine)
                return v;
            object value = Activator.CreateInstance(v.GetType(), true);
            foreach (FieldInfo f in JsonUtility.Fields(v.GetType()))
                if (JsonUtility.Serializable(f.FieldType))
                    f.SetValue(value, CopyValue(f.GetValue(v), f.FieldType, map, false));
            return value;
        }
    }

    // A collider, so that a click reaches OnMouseDown as Unity's physics raycast would.
    public class BoxCollider2D : Behaviour { }
}
