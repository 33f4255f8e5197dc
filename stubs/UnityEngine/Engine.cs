// Stand-in for the Unity engine (UnityEngine): the player loop that Unity's own runtime drives.
// Life cycle (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy), coroutines,
// end-of-frame destruction and scene loads. Not a Unity API: the example and tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> Assets = new List<ScriptableObject>();
        internal static int AssetDepth;
        static int _building;
        static readonly List<MonoBehaviour> _pendingAwake = new List<MonoBehaviour>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<(Object obj, float at)> _destroyLater = new List<(Object, float)>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> Loads = new List<AsyncOperation>();
        internal static int PendingScene = -1;
        internal static bool InFixed;
        static float _fixedClock;

        public static int Frame { get; private set; }

        /// <summary>The root objects of the loaded scenes, DontDestroyOnLoad ones included, in the order they were made.</summary>
        public static GameObject[] Roots => Objects.Where(go => !go.destroyed && !go.isAsset && go.transform.parent == null).ToArray();

        /// <summary>Builds prefabs: GameObjects made inside are assets and run no scripts.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            AssetDepth++;
            try { return build(); }
            finally { AssetDepth--; }
        }

        /// <summary>Builds scene objects with Awake and OnEnable held until all fields are set, as when Unity reads a scene file.</summary>
        public static void BuildScene(Action build)
        {
            _building++;
            try { build(); }
            finally { _building--; }
            if (_building > 0) return;
            MonoBehaviour[] pending = _pendingAwake.ToArray();
            _pendingAwake.Clear();
            foreach (MonoBehaviour mb in pending) Wake(mb);
        }

        /// <summary>Forgets every object and scene state: a fresh start of the player, for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            foreach (ScriptableObject so in Assets) so.destroyed = true;
            Objects.Clear();
            Assets.Clear();
            _pendingAwake.Clear();
            _destroyQueue.Clear();
            _destroyLater.Clear();
            _coroutines.Clear();
            Loads.Clear();
            PendingScene = -1;
            _building = 0;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = 0;
            _fixedClock = 0;
            SceneManagement.SceneManager.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            Frame++;
            Time.unscaledTime += Time.FrameTime;
            Time.time += Time.FrameTime * Time.timeScale;

            foreach (MonoBehaviour mb in Live())
                if (!mb.started && mb.enabled && mb.gameObject.IsLive)
                {
                    mb.started = true;
                    if (SendMessage(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }

            while (_fixedClock + Time.fixedDeltaTime <= Time.time)
            {
                _fixedClock += Time.fixedDeltaTime;
                InFixed = true;
                try
                {
                    Call("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                finally { InFixed = false; }
            }

            Call("Update");
            RunCoroutines(false);
            Call("LateUpdate");
            // End-of-frame coroutines resume before this frame's Destroy calls take effect, so an
            // object destroyed in Update is still there for them; Unity removes it before
            // rendering, ahead of WaitForEndOfFrame.
            RunCoroutines(true);

            foreach (var later in _destroyLater.ToArray())
                if (Time.time >= later.at) { _destroyLater.Remove(later); Destroy(later.obj, false); }
            Object[] queue = _destroyQueue.ToArray();
            _destroyQueue.Clear();
            foreach (Object o in queue) Destroy(o, true);

            foreach (AsyncOperation op in Loads.ToArray())
            {
                // Loading takes no real time here: progress climbs by 0.1 per frame and is capped
                // at 0.9, then waits for allowSceneActivation; on a later frame the scene loads
                // inside Step and isDone turns true, whereas Unity's progress follows actual
                // loading.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
                else if (op.allowSceneActivation)
                {
                    Loads.Remove(op);
                    SceneManagement.SceneManager.Load(op.sceneIndex);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (PendingScene >= 0)
            {
                int index = PendingScene;
                PendingScene = -1;
                SceneManagement.SceneManager.Load(index);
            }
        }

        /// <summary>Runs the game for that much game time (frames of 1/60 s of unscaled time).</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.IsLive) SendMessage(mb, message);
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects.ToArray())
                if (go.IsLive)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }

        internal static void OnAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.IsLive) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.IsLive) return;
            if (_building > 0) { if (!_pendingAwake.Contains(mb)) _pendingAwake.Add(mb); return; }
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.IsLive) return;
            }
            if (mb.enabled && !mb.enableCalled)
            {
                mb.enableCalled = true;
                SendMessage(mb, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
                if (g.IsLive)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToArray())
                if (g.IsLive)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            // A GameObject going inactive ends its scripts' coroutines; disabling
                            // only the component does not.
                            StopCoroutines(mb);
                            Disable(mb);
                        }
        }

        internal static void Enable(Behaviour b) { if (b is MonoBehaviour mb) Wake(mb); }

        internal static void Disable(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.enableCalled) return;
            mb.enableCalled = false;
            SendMessage(mb, "OnDisable");
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj is null || obj.destroyed) return;
            if (!immediate) { if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj); return; }
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive) Deactivate(go);
                    foreach (GameObject g in Tree(go).ToArray())
                    {
                        foreach (Component c in g.components.ToArray())
                        {
                            if (c is MonoBehaviour mb && mb.awoken) SendMessage(mb, "OnDestroy");
                            c.destroyed = true;
                        }
                        g.destroyed = true;
                        Objects.Remove(g);
                    }
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                case Transform _:
                    // Destroying a Transform is ignored silently here; Unity refuses it and logs
                    // an error.
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (c.gameObject.IsLive) Disable(b);
                        if (b.awoken) SendMessage(b, "OnDestroy");
                    }
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    break;
                case ScriptableObject so:
                    SendMessage(so, "OnDisable");
                    SendMessage(so, "OnDestroy");
                    so.destroyed = true;
                    Assets.Remove(so);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        internal static void DestroyLater(Object obj, float seconds)
        {
            if (seconds <= 0) Destroy(obj, false);
            else _destroyLater.Add((obj, Time.time + seconds));
        }

        /// <summary>Destroys every scene object that is not kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.isAsset && !go.dontDestroyOnLoad)
                    Destroy(go, true);
            _destroyQueue.RemoveAll(o => o.destroyed);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return _methods[(type, name)] = m;
        }

        /// <summary>Calls the script's method of that name, as Unity's messages do; an exception is logged and the loop goes on.</summary>
        internal static object SendMessage(object target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Sends a physics message to every script on the GameObject; disabled ones too, as Unity does.</summary>
        internal static void Broadcast(GameObject go, string name, object arg)
        {
            if (go.destroyed || !go.IsLive) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) SendMessage(mb, name, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in _coroutines) if (co.owner == (object)mb) co.stopped = true;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                co.kind = Coroutine.Wait.None;
                if (co.stopped || co.owner.destroyed) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case Coroutine other when other.done: continue;
                    case Coroutine other: co.kind = Coroutine.Wait.Other; co.other = other; return;
                    case AsyncOperation op when op.isDone: continue;
                    case AsyncOperation op: co.kind = Coroutine.Wait.Load; co.load = op; return;
                    case WaitForSeconds w: co.kind = Coroutine.Wait.Time; co.until = Time.time + w.seconds; return;
                    case WaitForSecondsRealtime w: co.kind = Coroutine.Wait.Realtime; co.until = Time.unscaledTime + w.waitTime; return;
                    case WaitForEndOfFrame _: co.kind = Coroutine.Wait.EndOfFrame; return;
                    default: co.kind = Coroutine.Wait.Frame; co.frame = Frame + 1; return;
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.stopped || co.owner.destroyed || !co.owner.gameObject.IsLive) { co.done = true; continue; }
                bool ready = endOfFrame
                    ? co.kind == Coroutine.Wait.EndOfFrame
                    : co.kind == Coroutine.Wait.Frame && Frame >= co.frame
                      || co.kind == Coroutine.Wait.Time && Time.time >= co.until
                      || co.kind == Coroutine.Wait.Realtime && Time.unscaledTime >= co.until
                      || co.kind == Coroutine.Wait.Other && co.other.done
                      || co.kind == Coroutine.Wait.Load && co.load.isDone;
                if (ready) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Time, Realtime, EndOfFrame, Other, Load }
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, stopped;
        internal Wait kind;
        internal int frame;
        internal float until;
        internal Coroutine other;
        internal AsyncOperation load;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>Makes objects and copies them as Unity's serializer does: serialized fields only, references inside a copied hierarchy pointing at the copies.</summary>
    internal static class Copier
    {
        internal static object CreateObject(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);

        internal static Component Create(Type type) => (Component)CreateObject(type);

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)CreateObject(so.GetType());
                copy.name = so.name + "(Clone)";
                CopyFields(so, copy, new Dictionary<Object, Object>());
                Engine.Assets.Add(copy);
                Engine.SendMessage(copy, "OnEnable");
                return (T)(Object)copy;
            }
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            if (parent != null)
            {
                root.transform.SetParentSilently(parent);
                if (root.IsLive) Engine.Activate(root);
            }
            else
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                if (root.IsLive) Engine.Activate(root);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, activeSelfValue = source.activeSelf };
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.destroyed) continue;
                Component copy = go.Add((Component)CreateObject(c.GetType()));
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsNotSerialized &&
            (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) &&
            !typeof(Delegate).IsAssignableFrom(f.FieldType);

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) && TryCopy(f.GetValue(from), map, out object value))
                        f.SetValue(to, value);
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                // A null serialized field stays null in the copy; Unity's serializer turns null
                // arrays and lists into empty ones and null serializable class fields into new
                // instances.
                case null:
                case string _:
                case ValueType _:
                    return true;
                case Object o:
                    copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                    return true;
                case Array array:
                    Array a = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        if (TryCopy(array.GetValue(i), map, out object e)) a.SetValue(e, i);
                    copy = a;
                    return true;
                case IList list when value.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) l.Add(TryCopy(item, map, out object e) ? e : null);
                    copy = l;
                    return true;
                default:
                    if (!value.GetType().IsSerializable) return false;
                    copy = CreateObject(value.GetType());
                    CopyFields(value, copy, map);
                    return true;
            }
        }
    }
}
