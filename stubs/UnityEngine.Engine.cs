// Stand-in for the Unity engine's player loop (UnityEngine): messages found by name, activation,
// Start, coroutines, Instantiate's deep copy, deferred Destroy, scenes, and the one call that runs
// a frame. Only the host calls Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static int suspended;
        internal static readonly List<Action> frameHooks = new List<Action>();
        internal static AsyncOperation pendingScene;

        /// <summary>Set by Application.Quit; the host stops.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>Every live object, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys the current scene's objects and builds the named one; its objects wake once all are made.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parent is null) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            coroutines.Clear();
            Build(scenes[name]);
        }

        /// <summary>Runs build with messages held, then wakes every object it made, in order.</summary>
        static void Build(Action build)
        {
            int first = objects.Count;
            suspended++;
            try { build(); }
            finally { suspended--; }
            foreach (var go in objects.Skip(first).ToList())
                if (go.transform.parent is null) Activate(go);
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void RunFrame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            // Time.deltaTime here is the frame length times timeScale with no upper limit, so a
            // long frame gives an equally long step; Unity caps deltaTime at
            // Time.maximumDeltaTime.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            Time.frameCount++;

            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, with the frame's
            // scaled length as the step; Unity runs them zero or more times per frame at the fixed
            // step Time.fixedDeltaTime.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            RunStarts();
            Broadcast("Update");
            foreach (var hook in frameHooks.ToList()) hook();
            RunCoroutines(false);
            foreach (var a in Behaviours<Animator>()) Guard(a.Tick);
            Broadcast("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            if (pendingScene != null && pendingScene.allowSceneActivation)
            {
                var op = pendingScene;
                pendingScene = null;
                LoadScene(op.sceneName);
            }
        }

        static IEnumerable<T> Behaviours<T>() where T : Behaviour
        {
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (c is T b && !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy) yield return b;
            }
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours<MonoBehaviour>())
            {
                if (mb.started || !mb.awoken) continue;
                mb.started = true;
                var result = Send(mb, "Start");
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours<MonoBehaviour>())
                if (mb.started) Send(mb, message);
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message by name, as the engine does; an exception is printed and the frame goes on.</summary>
        internal static object Send(MonoBehaviour mb, string message, object arg = null)
        {
            var m = Find(mb.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Send(mb, message, arg);
        }

        // ---- activation ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) && !(go.transform is RectTransform)) return ReplaceTransform(go);
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (c is MonoBehaviour) FillSerializedNulls(c);
            if (suspended == 0 && go.activeInHierarchy) Wake(c);
            return c;
        }

        static RectTransform ReplaceTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            go.components[go.components.IndexOf(old)] = rt;
            rt.gameObject = go;
            go.transform = rt;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (var child in old.children) { child.parentValue = rt; rt.children.Add(child); }
            return rt;
        }

        static void Wake(Component c)
        {
            if (c is AudioSource source && source.playOnAwake && source.enabled) source.Play();
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledValue && !mb.onEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var go in Tree(child.gameObject)) yield return go;
        }

        /// <summary>Awake (first time) and OnEnable for every behaviour that is now active.</summary>
        internal static void Activate(GameObject root)
        {
            if (suspended > 0) return;
            foreach (var go in Tree(root))
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList()) Wake(c);
            }
        }

        /// <summary>Wakes or disables the tree when an object's activity in the hierarchy has changed.</summary>
        internal static void ActiveChanged(GameObject root, bool wasActive)
        {
            bool active = root.activeInHierarchy;
            if (wasActive && !active) Deactivated(root);
            else if (!wasActive && active) Activate(root);
        }

        /// <summary>OnDisable for behaviours that were active; their coroutines stop.</summary>
        static void Deactivated(GameObject root)
        {
            foreach (var go in Tree(root))
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb)
                    {
                        coroutines.RemoveAll(r => r.owner == mb);
                        SendOnDisable(mb);
                    }
        }

        /// <summary>OnDisable once, for a behaviour that had OnEnable.</summary>
        static void SendOnDisable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy || !mb.awoken) return;
            if (mb.enabledValue) Wake(mb);
            else SendOnDisable(mb);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var go in objects)
            {
                if (!go.activeInHierarchy) continue;
                var c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is object && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message is sent here when a GameObject or component is destroyed, only
        /// OnDisable for behaviours that had OnEnable; Unity also calls OnDestroy on each
        /// MonoBehaviour that was awoken.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivated(go);
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.transform.parentValue?.children.Remove(go.transform);
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    coroutines.RemoveAll(r => r.owner == mb);
                    SendOnDisable(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, object routine)
        {
            if (routine is null) return;
            coroutines.RemoveAll(c => c.owner == owner && (ReferenceEquals(c, routine) || c.stack.Contains(routine)));
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                bool ready = co.waiting switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds w => !endOfFrame && Time.time + 1e-4f >= w.resumeAt,
                    Coroutine inner => !endOfFrame && inner.done,
                    _ => !endOfFrame && co.startFrame != Time.frameCount
                };
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Runs the routine to its next yield; nested enumerators run inside it.</summary>
        static void Advance(Coroutine co)
        {
            co.startFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                bool more;
                try { more = co.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); break; }
                if (!more) { co.stack.Pop(); continue; }
                var y = co.stack.Peek().Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.resumeAt = Time.time + w.seconds;
                co.waiting = y;
                if (!coroutines.Contains(co)) co.stack.Clear();
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            var srcRoot = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copyRoot;
            try
            {
                copyRoot = CopyTree(srcRoot, null, map);
                copyRoot.name = srcRoot.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            finally { suspended--; }
            Activate(copyRoot);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.activeSelfValue = src.activeSelfValue;
            if (src.transform is RectTransform srt) ((RectTransform)AddComponent(go, typeof(RectTransform))).sizeDelta = srt.sizeDelta;
            var t = go.transform;
            t.parentValue = parent;
            parent?.children.Add(t);
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = t;
            foreach (var c in src.components)
                if (!(c is Transform) && !c.destroyed) map[c] = AddComponent(go, c.GetType());
            foreach (var child in src.transform.children) CopyTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool user = src is MonoBehaviour;
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (user && t != typeof(Behaviour) && !IsSerialized(f)) continue;
                    if (!user && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, user));
                }
            }
        }

        static bool IsSerialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsStatic && IsSerializableType(f.FieldType);

        static bool IsSerializableType(Type t)
        {
            // Any struct counts as serialized here, and through the recursion below so do lists
            // and arrays nested in each other; Unity serializes a user-defined struct only when it
            // is marked [Serializable], and serializes no nested containers such as List<List<T>>.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, bool user)
        {
            switch (value)
            {
                case null: return null;
                case Material m: return m.Clone();
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), null, map, user), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, null, map, user));
                    return copy;
                case IDictionary dict:
                    return Activator.CreateInstance(value.GetType(), dict);
            }
            var vt = value.GetType();
            if (vt.IsValueType || !vt.IsDefined(typeof(SerializableAttribute), false)) return value;
            var obj = Activator.CreateInstance(vt, true);
            foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (IsSerialized(f) && !f.IsInitOnly) f.SetValue(obj, CopyValue(f.GetValue(value), f.FieldType, map, user));
            return obj;
        }

        /// <summary>The engine gives serialized lists, arrays and [Serializable] classes a value, never null.</summary>
        static void FillSerializedNulls(Component c)
        {
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType || (ft.IsClass && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft)))
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                }
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
        internal int startFrame;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float resumeAt;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
