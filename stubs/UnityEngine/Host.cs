// Stand-in for the Unity engine's player loop. Host is the host's part: it runs frames (Awake,
// OnEnable, Start, FixedUpdate, physics, Update, Invoke, coroutines, LateUpdate, end-of-frame
// Destroy), clones prefabs for Instantiate and resets the engine between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;
        /// <summary>
        /// Unity's realtimeSinceStartup reads a real clock that moves within a frame; here it is
        /// the summed unscaled frame time and changes only in Frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// Unity's fixedTime is the time of the latest fixed step; here it is just Time.time.
        /// </summary>
        public static float fixedTime { get { return time; } }
    }

    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Behaviour> pending = new List<Behaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeCall> invokes = new List<InvokeCall>();
        static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static bool inFrame;
        static float fixedPending;
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static List<Exception> exceptions = new List<Exception>();

        class InvokeCall { public MonoBehaviour target; public string method; public float at, repeat; public bool cancelled; }

        /// <summary>Clears the scene, time, saved prefs, input and the scene build list.</summary>
        public static void Reset()
        {
            // The old scene ends as in Unity (OnDisable, OnDestroy), so its scripts let go of static events.
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); exceptions.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f; Time.frameCount = 0; fixedPending = 0f;
            UnityEngine.SceneManagement.SceneManager.Reset();
            PlayerPrefs.DeleteAll();
            Input.Clear();
            Application.Reset();
            Physics2D.Reset();
        }

        /// <summary>A prefab: kept out of the running scene until Instantiate clones it.</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name) { isPrefabRoot = true };
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 0.02f)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt; Time.unscaledTime += dt;
                Time.deltaTime = dt * Time.timeScale; Time.time += Time.deltaTime;
                fixedPending += Time.deltaTime;
                foreach (Behaviour b in pending.ToArray()) { pending.Remove(b); Refresh(b); }
                foreach (Behaviour b in Live(false)) if (!b.started && b.enabledCalled)
                    {
                        b.started = true;
                        if (Call(b, "Start") is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
                    }
                // As in Unity, a frame runs as many fixed steps of fixedDeltaTime as its game time
                // holds: none at timeScale 0 or on a short frame, and Time.deltaTime is the step inside.
                float frameDelta = Time.deltaTime;
                // Unity caps a frame's delta by maximumDeltaTime and gives the fixed step's time
                // in Time.time during FixedUpdate; here no cap applies, so a long dt runs every
                // fixed step it holds, and Time.time stays the frame's time.
                Time.deltaTime = Time.fixedDeltaTime;
                for (; fixedPending >= Time.fixedDeltaTime - 1e-5f; fixedPending -= Time.fixedDeltaTime)
                {
                    Message("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = frameDelta;
                Message("Update");
                RunInvokes();
                RunCoroutines();
                Message("LateUpdate");
                RunDestroys();
                Input.EndFrame();
            }
            finally { inFrame = false; }
        }

        static List<Behaviour> Live(bool startedOnly)
        {
            var list = new List<Behaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.inScene && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && b.enabledCalled && (!startedOnly || b.started)) list.Add(b);
            return list;
        }

        static void Message(string method)
        {
            foreach (Behaviour b in Live(true)) if (b.enabledCalled && !b.destroyed) Call(b, method);
        }

        // ---- life cycle ----
        internal static void Refresh(Behaviour b)
        {
            GameObject g = b.owner;
            bool active = !b.destroyed && g.inScene && g.activeInHierarchy;
            if (active && !b.awoken)
            {
                // Outside Frame, Awake and OnEnable wait for the next frame, whereas Unity runs
                // Awake within Instantiate or AddComponent itself.
                if (!inFrame) { if (!pending.Contains(b)) pending.Add(b); return; }
                b.awoken = true;
                Call(b, "Awake");
            }
            bool live = active && b.enabled && b.awoken && !b.destroyed;
            if (live && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
            else if (!live && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
            if (!active && b is MonoBehaviour mb) StopCoroutines(mb, null);
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray()) if (c is Behaviour b) Refresh(b);
            foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a script's method by name, as Unity's messages do; script errors are logged.</summary>
        internal static object Call(Object target, string method, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); exceptions.Add(e.InnerException); return null; }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeCall { target = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (var i in invokes) if (i.target == (object)mb && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.target == (object)mb && i.method == method && !i.cancelled);
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.target.destroyed) i.cancelled = true;
                while (!i.cancelled && i.at <= Time.time + 1e-5f)
                {
                    if (i.repeat < 0) i.cancelled = true; else i.at += Math.Max(i.repeat, 1e-4f);
                    Call(i.target, i.method);
                }
            }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb && (routine == null || co.stack.Contains(routine))) co.stopped = true;
        }
        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.stopped)
            {
                IEnumerator e = co.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); exceptions.Add(ex); co.stopped = true; break; }
                if (!moved) { co.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y;
                co.resumeAt = Time.frameCount;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is WaitForSecondsRealtime r) co.resumeAt = Time.unscaledTime + r.seconds;
                co.waitFrame = Time.frameCount;
                return;
            }
            co.done = true;
        }
        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.stopped = true;
                if (co.stopped || co.done || co.waitFrame >= Time.frameCount) continue;
                object w = co.waitFor;
                // Any other yielded value resumes on the next frame's pass, so a
                // WaitForEndOfFrame, which Unity resumes in the same frame, would wait a frame
                // here.
                bool ready = w is WaitForSeconds ? Time.time + 1e-5f >= co.resumeAt
                    : w is WaitForSecondsRealtime ? Time.unscaledTime + 1e-5f >= co.resumeAt
                    : w is WWW www ? www.isDone
                    : w is Coroutine other ? other.done || other.stopped
                    : true;
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done || c.stopped);
        }

        // ---- Destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj.destroyQueued) return;
            if (t <= 0) obj.destroyQueued = true;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                objects.Remove(g);
                foreach (Component c in g.components.ToArray()) DestroyNow(c);
                if (g.transform.parentField != null) g.transform.parentField.children.Remove(g.transform);
                g.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform && objects.Contains(c.owner)) return;
                if (c is Behaviour b)
                {
                    if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    if (b is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
                }
                c.destroyed = true;
                if (!(c is Transform)) c.owner.components.Remove(c);
                pending.Remove(c as Behaviour);
            }
            else obj.destroyed = true;
        }

        /// <summary>Scene change: every scene object not kept by DontDestroyOnLoad goes at the end of the frame.</summary>
        internal static void ClearScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.inScene && g.transform.parent == null && !g.keepOnLoad) QueueDestroy(g, 0);
            if (!inFrame) RunDestroys();
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An object with no GameObject, such as a ScriptableObject, is handed back itself,
            // where Unity's Instantiate makes a copy.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (parent == null && source.transform.parent != null)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
                copy.transform.localScale = source.transform.lossyScale;
            }
            RefreshTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            if (source.transform is RectTransform) copy.transform.BecomeRect();
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parentField = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            if (from is Behaviour b) ((Behaviour)to).enabledSilently = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                // An array of primitives falls to the default case and is shared by original and
                // clone, while Unity gives the clone its own copy.
                case Array a when !a.GetType().GetElementType().IsPrimitive:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) nl.Add(Remap(item, map));
                    return nl;
                case UnityEventBase e: return e.CloneFor(d => d.Target is Object t && map.TryGetValue(t, out Object n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
                // Other lists and serializable class instances are shared the same way rather than
                // copied as Unity does.
                default: return value;
            }
        }
    }
}
