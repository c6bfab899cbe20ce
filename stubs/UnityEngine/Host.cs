// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs. Host is not a Unity
// class; it is what the host program (example/, tests/) calls to run frames, as the Unity player
// would: Awake and OnEnable on activation, Start before the first Update, then each frame
// FixedUpdate with the physics step, Update, Invoke, coroutines, tweens, LateUpdate and
// end-of-frame coroutines. Time advances only here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Transform> Roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody2D> Bodies = new List<Rigidbody2D>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> ordered;
        static int suppress;
        static float fixedAccumulator;

        /// <summary>
        /// The project's Script Execution Order settings: scripts of a type with a lower number get
        /// each message first; unlisted ones are at 0.
        /// </summary>
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        /// <summary>Raised by Reset, so that stand-ins with static state start over as in a new process.</summary>
        public static event Action Resetting;

        /// <summary>Drops the whole scene and all engine state, as when the app process ends.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            Objects.Clear(); Roots.Clear(); behaviours.Clear(); Bodies.Clear();
            ordered = null;
            coroutines.Clear(); invokes.Clear(); posted.Clear();
            fixedAccumulator = 0;
            Time.ResetClock();
            Physics2D.gravity = new Vector2(0, -9.81f);
            Input.Release();
            if (Resetting != null) Resetting();
        }

        /// <summary>Runs an action at the start of the next frame (a message from the native side).</summary>
        public static void Post(Action action) { posted.Add(action); }

        /// <summary>Runs frames of dt seconds until the given real time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60f)
        {
            Time.frameCount++;
            var now = posted.ToList();
            posted.Clear();
            foreach (Action a in now) Guard(a);
            Input.BeginFrame();

            Time.Advance(dt);
            RunStarts();

            float delta = Time.deltaTime;
            fixedAccumulator += delta;
            // No cap is put on catching up: one frame of dt 1 with the default 0.02 step runs 50
            // FixedUpdates, whereas Unity limits the time one frame may add to
            // Time.maximumDeltaTime, a third of a second by default.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Resume(c => c.kind == Wait.FixedUpdate);
            }
            Time.deltaTime = delta;

            RunStarts();
            Broadcast("Update");
            RunInvokes();
            Resume(c => (c.kind == Wait.Frame && c.frame < Time.frameCount)
                || (c.kind == Wait.Seconds && c.frame < Time.frameCount && Time.time >= c.until)
                || (c.kind == Wait.Realtime && c.frame < Time.frameCount && Time.realtimeSinceStartup >= c.until));
            DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            Broadcast("LateUpdate");
            Resume(c => c.kind == Wait.EndOfFrame);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>The app goes to the background (true) or comes back (false); every active script hears it.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                MethodInfo m = FindMethod(mb.GetType(), "OnApplicationPause", 1);
                if (m != null && mb.live && !mb.destroyed) Guard(() => m.Invoke(mb, new object[] { paused }));
            }
        }

        // ---- scene bookkeeping ----

        internal static void Register(GameObject go) { Objects.Add(go); Roots.Add(go.transform); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) { behaviours.Add(mb); ordered = null; Refresh(mb); }
            if (c is Rigidbody2D rb) Bodies.Add(rb);
        }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (suppress > 0 || mb.destroyed) return;
            bool goActive = mb.gameObject.activeInHierarchy;
            if (goActive && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed) return;
                goActive = mb.gameObject.activeInHierarchy;
            }
            bool should = goActive && mb.enabled && mb.awoken;
            if (should && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!should && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
            if (!goActive) StopCoroutines(mb, null);
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject go)
        {
            return go.transform.SelfAndDescendants().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ApplyActivation(List<(GameObject, bool)> before)
        {
            foreach (var (go, was) in before)
                if (go.activeInHierarchy != was)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
        }

        /// <summary>
        /// Destruction happens at once here, OnDisable and OnDestroy included, as with Unity's
        /// DestroyImmediate. Unity's Object.Destroy instead waits until after the current update
        /// loop.
        /// </summary>
        internal static void Destroy(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().ToList();
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else Roots.Remove(go.transform);
                foreach (Transform t in all)
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
                foreach (Transform t in all) { t.gameObject.destroyed = true; Objects.Remove(t.gameObject); }
            }
            else if (o is Component c && !(c is Transform)) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
                ordered = null;
            }
            if (c is Rigidbody2D rb) Bodies.Remove(rb);
            c.destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters = 0)
        {
            var key = (type, name, parameters);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            object result = Guard(() => m.Invoke(mb, null));
            if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
        }

        static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Guard(Action a) { Guard(() => { a(); return null; }); }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Ordered())
                if (mb.live && mb.started && !mb.destroyed && FindMethod(mb.GetType(), message) != null) Call(mb, message);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Ordered())
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
        }

        /// <summary>The behaviours in execution order; a new list whenever one is added or destroyed, so it can be walked while that happens.</summary>
        static List<MonoBehaviour> Ordered()
        {
            int order;
            // OrderBy keeps ties in the order the behaviours were added, so scripts with the same
            // number always run in that order here. Unity gives no order among them.
            return ordered ?? (ordered = behaviours.OrderBy(mb => ExecutionOrder.TryGetValue(mb.GetType(), out order) ? order : 0).ToList());
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = value != null ? FindMethod(mb.GetType(), name, 1) : null;
                if (m != null) { Guard(() => m.Invoke(mb, new[] { value })); continue; }
                // A component with neither overload is passed over silently, even when no
                // component on the object has the method. Unity's SendMessage, with its default
                // RequireReceiver, logs an error when the object has no receiver.
                m = FindMethod(mb.GetType(), name);
                if (m != null) Guard(() => m.Invoke(mb, null));
            }
        }

        // ---- coroutines and Invoke ----

        internal enum Wait { Frame, Seconds, Realtime, FixedUpdate, EndOfFrame }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            Guard(() => { more = c.routine.MoveNext(); });
            if (!more || c.done) { c.done = true; return; }
            c.frame = Time.frameCount;
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.kind = Wait.Seconds; c.until = Time.time + w.seconds; break;
                case WaitForSecondsRealtime w: c.kind = Wait.Realtime; c.until = Time.realtimeSinceStartup + w.waitTime; break;
                case WaitForFixedUpdate _: c.kind = Wait.FixedUpdate; break;
                case WaitForEndOfFrame _: c.kind = Wait.EndOfFrame; break;
                // Any other yielded value, a Coroutine or a nested IEnumerator included, waits
                // just one frame here. In Unity, yielding a started coroutine waits until that
                // coroutine ends.
                default: c.kind = Wait.Frame; break;
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine c in coroutines.Where(c => !c.done && due(c)).ToList())
                if (!c.done && !c.owner.destroyed) Advance(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        class InvokeCall { public MonoBehaviour owner; public string method; public float at; }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, at = Time.time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.Where(i => Time.time >= i.at).ToList())
            {
                if (!invokes.Remove(call) || call.owner.destroyed) continue;
                // A name with no parameterless method is skipped without a word. Unity logs an
                // error that the method couldn't be called.
                MethodInfo m = FindMethod(call.owner.GetType(), call.method);
                if (m != null) Guard(() => m.Invoke(call.owner, null));
            }
        }

        // ---- AddComponent defaults and Instantiate ----

        /// <summary>As Unity's serializer: serialized arrays, lists, UnityEvents and [Serializable] classes start empty, not null.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && t.Namespace == null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (IsList(ft) || typeof(Events.UnityEventBase).IsAssignableFrom(ft)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft))
                    {
                        object v = Activator.CreateInstance(ft);
                        FillSerializedDefaults(v);
                        f.SetValue(target, v);
                    }
                }
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool IsSerializableClass(Type t) { return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string); }

        /// <summary>Scripts keep public and [SerializeField] fields; the engine's own components keep all their state.</summary>
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsStatic) return false;
            // Here a type with a namespace counts as the engine's own, so every non-static field
            // it declares is kept, private and readonly ones included. Unity chooses script fields
            // by their attributes and types, whatever the namespace.
            if (f.DeclaringType.Namespace != null) return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
                || typeof(Events.UnityEventBase).IsAssignableFrom(t) || IsSerializableClass(t);
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root;
            suppress++;
            try
            {
                root = CloneObjects(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, worldPositionStays);
            }
            finally { suppress--; }
            foreach (Transform t in root.transform.SelfAndDescendants())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Refresh(mb);
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                Added(copy);
            }
            foreach (Transform child in source.transform.children)
                CloneObjects(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Events.UnityEventBase e: return e.Clone(map);
                case string _: return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
            }
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            // Real time here is simulated and moves only by the dt each frame is given. Unity's
            // realtimeSinceStartup follows the wall clock.
            realtimeSinceStartup += dt;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Host.Wait kind;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
