// Part of the plain stand-in for Unity: the engine behind it (messages, lifecycle, frame loop, destroy, instantiate, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandIn
{
    internal sealed class Msgs
    {
        internal Func<object, object, object> Start, Update, LateUpdate, FixedUpdate, TriggerEnter, TriggerStay, TriggerExit;
        internal readonly Dictionary<(string, bool), Func<object, object, object>> byName = new Dictionary<(string, bool), Func<object, object, object>>();
        readonly Type type;
        static readonly Dictionary<Type, Msgs> cache = new Dictionary<Type, Msgs>();

        Msgs(Type t)
        {
            type = t;
            Start = Get("Start", false); Update = Get("Update", false); LateUpdate = Get("LateUpdate", false); FixedUpdate = Get("FixedUpdate", false);
            TriggerEnter = Get("OnTriggerEnter", true); TriggerStay = Get("OnTriggerStay", true); TriggerExit = Get("OnTriggerExit", true);
        }
        internal static Msgs Of(Type t)
        {
            if (!cache.TryGetValue(t, out var m)) cache[t] = m = new Msgs(t);
            return m;
        }
        internal Func<object, object, object> Get(string name, bool withArg)
        {
            if (byName.TryGetValue((name, withArg), out var f)) return f;
            MethodInfo found = null, other = null;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == (withArg ? 1 : 0)) { found = mi; break; }
                    if (n <= 1 && other == null) other = mi;
                }
            found ??= other;
            if (found != null)
            {
                var o = Expression.Parameter(typeof(object)); var a = Expression.Parameter(typeof(object));
                var ps = found.GetParameters();
                var args = ps.Length == 1 ? new Expression[] { ArgExpr(a, ps[0].ParameterType) } : Array.Empty<Expression>();
                Expression call = Expression.Call(Expression.Convert(o, found.DeclaringType), found, args);
                call = found.ReturnType == typeof(void) ? Expression.Block(call, Expression.Constant(null)) : Expression.Convert(call, typeof(object));
                f = Expression.Lambda<Func<object, object, object>>(call, o, a).Compile();
            }
            byName[(name, withArg)] = f;
            return f;
        }
        static Expression ArgExpr(ParameterExpression a, Type pt)
        {
            if (!pt.IsValueType) return Expression.Convert(a, pt);
            return Expression.Condition(Expression.Equal(a, Expression.Constant(null)), Expression.Default(pt), Expression.Convert(a, pt));
        }
    }

    internal sealed class Timer { internal MonoBehaviour mb; internal string name; internal double due; internal float repeat; internal bool dead; }

    internal static class Engine
    {
        internal static GameObject ctorGO;
        internal static int assetDepth, deferDepth, frame;
        internal static bool inFrame, inFixed;
        internal static double time, unscaledTime, fixedTime, dt, udt, fixedAcc;
        internal static float timeScale = 1f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> live = new List<Component>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static List<Component> pending = new List<Component>();
        static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
        static readonly List<(UnityEngine.Object, double)> delayed = new List<(UnityEngine.Object, double)>();
        static int deadCount;
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static LoadSceneMode pendingMode;
        internal static readonly string[] layers = new string[32];
        static GameObject hovered;
        static Engine() { layers[0] = "Default"; layers[1] = "TransparentFX"; layers[2] = "Ignore Raycast"; layers[4] = "Water"; layers[5] = "UI"; }

        internal static void Log(Exception e) => Console.Error.WriteLine(e.ToString());

        internal static object Call(object target, string name, object arg)
        {
            var f = Msgs.Of(target.GetType()).Get(name, arg != null);
            return f == null ? null : Run(f, target, arg);
        }
        static object Run(Func<object, object, object> f, object target, object arg)
        {
            try { return f(target, arg); } catch (Exception e) { Log(e); return null; }
        }
        static void Call(Component c, Func<object, object, object> f, object arg = null) { if (f != null) Run(f, c, arg); }

        internal static void Send(GameObject go, string name, object arg)
        {
            var cs = go.comps;
            for (int i = 0; i < cs.Count; i++) if (!cs[i].destroyed) Call(cs[i], name, arg);
        }
        static void SendTrigger(GameObject go, int kind, Collider other)
        {
            var cs = go.comps;
            for (int i = 0; i < cs.Count; i++)
            {
                var c = cs[i];
                if (c.destroyed) continue;
                var f = kind == 0 ? c.msgs.TriggerEnter : kind == 1 ? c.msgs.TriggerStay : c.msgs.TriggerExit;
                if (f != null) Run(f, c, other);
            }
        }

        internal static void Created(GameObject go)
        {
            go.asset = assetDepth > 0;
            if (!go.asset) roots.Add(go);
            AddComponent(go, typeof(Transform));
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go.destroyed) return null;
            // Ignores RequireComponent and DisallowMultipleComponent on the added type, unlike
            // Unity, which adds the required components and refuses a second disallowed one.
            if (go.tr != null && typeof(Transform).IsAssignableFrom(type)) return type == go.tr.GetType() ? go.tr : ReplaceTransform(go, type);
            var prev = ctorGO; ctorGO = go;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); } finally { ctorGO = prev; }
            c.go = go; c.msgs = Msgs.Of(type);
            if (c is Transform t) go.tr = t;
            go.comps.Add(c);
            if (go.asset) return c;
            live.Add(c);
            if (c is Collider col) colliders.Add(col);
            if (c is Camera cam) cameras.Add(cam);
            if (deferDepth > 0) pending.Add(c); else Refresh(c);
            return c;
        }

        static Component ReplaceTransform(GameObject go, Type type)
        {
            var old = go.tr;
            var prev = ctorGO; ctorGO = go;
            var t = (Transform)Activator.CreateInstance(type, true);
            ctorGO = prev;
            t.go = go; t.msgs = Msgs.Of(type);
            t.lp = old.lp; t.lr = old.lr; t.ls = old.ls; t.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (var ch in t.children) ch.parentT = t;
            go.comps[go.comps.IndexOf(old)] = t;
            go.tr = t; old.destroyed = true;
            if (!go.asset) { live.Add(t); deadCount++; }
            return t;
        }

        internal static void Refresh(Component c)
        {
            var go = c.go;
            if (c.destroyed || go.asset) return;
            bool active = go.activeInHierarchy;
            if (!active && c is MonoBehaviour mb0) StopCoroutines(mb0, null, null);
            if (active && !c.awoken)
            {
                if (deferDepth > 0) return;
                c.awoken = true;
                Call(c, c.msgs.Get("Awake", false));
                if (c.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && c.Enabled;
            if (want == c.on) return;
            c.on = want;
            Call(c, c.msgs.Get(want ? "OnEnable" : "OnDisable", false));
        }

        internal static void SetActive(GameObject go, bool v)
        {
            if (go.self == v || go.destroyed) { go.self = v; return; }
            bool was = go.activeInHierarchy;
            go.self = v;
            if (!go.asset && go.activeInHierarchy != was) RefreshTree(go);
        }
        static void RefreshTree(GameObject go)
        {
            var cs = go.comps;
            for (int i = 0; i < cs.Count; i++) Refresh(cs[i]);
            var ch = go.tr.children.ToArray();
            foreach (var t in ch) if (t.parentT == go.tr) RefreshTree(t.go);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            var go = t.go;
            bool was = go.activeInHierarchy;
            if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(go);
            t.parentT = p;
            if (p != null) p.children.Add(t); else if (!go.asset) roots.Add(go);
            if (!go.asset && go.activeInHierarchy != was) RefreshTree(go);
        }
        internal static int RootIndex(Transform t) => roots.IndexOf(t.go);
        internal static void SetSibling(Transform t, int index)
        {
            if (t.parentT != null) Move(t.parentT.children, t, index); else if (!t.go.asset) Move(roots, t.go, index);
        }
        static void Move<T>(List<T> list, T item, int index)
        {
            list.Remove(item);
            list.Insert(Math.Clamp(index, 0, list.Count), item);
        }

        internal static void Keep(UnityEngine.Object o)
        {
            var go = o as GameObject ?? (o as Component)?.go;
            if (go != null) go.tr.root.go.kept = true;
        }

        internal static IEnumerable<GameObject> AllLive()
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].tr);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.go.destroyed) continue;
                yield return t.go;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static void BeginDefer() => deferDepth++;
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var list = pending; pending = new List<Component>();
            foreach (var c in list)
                if (!c.destroyed && !c.awoken && c.go.activeInHierarchy)
                {
                    c.awoken = true;
                    Call(c, c.msgs.Get("Awake", false));
                }
            foreach (var c in list) Refresh(c);
        }

        internal static void Destroy(UnityEngine.Object o, float t)
        {
            if (!o) return;
            if (t > 0f) delayed.Add((o, time + t)); else if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }
        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }
        internal static void DestroyNow(UnityEngine.Object o)
        {
            if (!o) return;
            if (o is GameObject go) { DestroyGO(go); return; }
            if (o is Component c)
            {
                if (c is Transform) { DestroyGO(c.go); return; }
                DestroyComp(c);
                c.go.comps.Remove(c);
                return;
            }
            Call(o, "OnDisable", null); Call(o, "OnDestroy", null);
            o.destroyed = true;
        }
        static void DestroyGO(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var t in go.tr.children.ToArray()) DestroyGO(t.go);
            var cs = go.comps.ToArray();
            foreach (var c in cs) if (c.on) { c.on = false; Call(c, c.msgs.Get("OnDisable", false)); }
            foreach (var c in cs) DestroyComp(c);
            go.destroyed = true;
            if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr); else roots.Remove(go);
            if (hovered == go) hovered = null;
        }
        static void DestroyComp(Component c)
        {
            if (c.destroyed) return;
            if (c.on) { c.on = false; Call(c, c.msgs.Get("OnDisable", false)); }
            if (c.awoken) Call(c, c.msgs.Get("OnDestroy", false));
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null, null); CancelInvoke(mb, null); }
            c.destroyed = true;
            if (!c.go.asset) deadCount++;
        }

        internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = (UnityEngine.Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcRoot = src.tr.root.go;
            var path = new List<int>();
            GameObject root, result;
            BeginDefer();
            try
            {
                // A root with a builder is rebuilt by calling it, so changes made at runtime to
                // the source are not carried into the clone, unlike Unity, which copies the
                // source's current state.
                if (srcRoot.builder != null)
                {
                    for (var t = src.tr; t.parentT != null; t = t.parentT) path.Insert(0, t.parentT.children.IndexOf(t));
                    root = srcRoot.builder();
                    result = root;
                    foreach (int i in path) result = result.tr.children[i].go;
                    root.name = srcRoot.name + "(Clone)";
                }
                else
                {
                    var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
                    root = result = CloneTree(src, map);
                    foreach (var kv in map)
                        if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
                    root.name = src.name + "(Clone)";
                    if (src.tr.parentT != null) { root.tr.lp = src.tr.position; root.tr.lr = src.tr.rotation; }
                }
                var rt = root.tr;
                if (pos.HasValue)
                {
                    if (parent != null) rt.SetParent(parent, false);
                    rt.position = pos.Value; rt.rotation = rot.Value;
                }
                else if (parent != null) rt.SetParent(parent, worldSpace);
            }
            finally { EndDefer(); }
            if (original is GameObject) return result;
            var type = original.GetType();
            int k = 0;
            foreach (var c in src.comps) { if (c == original) break; if (c.GetType() == type) k++; }
            foreach (var c in result.comps) if (c.GetType() == type && k-- == 0) return c;
            return null;
        }

        static GameObject CloneTree(GameObject src, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            g.self = src.self;
            map[src] = g;
            if (src.tr is RectTransform srt) { var r = (RectTransform)AddComponent(g, typeof(RectTransform)); CopyFields(srt, r, map, 0); }
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = AddComponent(g, c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                if (c is Collider cc) ((Collider)n).enabled = cc.enabled;
                map[c] = n;
            }
            foreach (var ch in src.tr.children.ToArray())
            {
                var n = CloneTree(ch.go, map);
                Reparent(n.tr, g.tr);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly stubAsm = typeof(Engine).Assembly;
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(UnityEngine.Object) && t != typeof(Component) && t != typeof(Behaviour)
                 && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (t.Assembly == stubAsm) { list.Add(f); continue; }
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (Serializable(f.FieldType)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Elem(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Elem(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract && !typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == stubAsm) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
        }
        static bool Elem(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);

        internal static void CopyFields(object src, object dst, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }
        static object CloneValue(object v, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (v == null) return null;
            if (v is UnityEngine.Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate d)
            {
                if (map == null) return d;
                Delegate r = null;
                foreach (var one in d.GetInvocationList())
                    r = Delegate.Combine(r, one.Target is UnityEngine.Object to && map.TryGetValue(to, out var nt) ? Delegate.CreateDelegate(one.GetType(), nt, one.Method) : one);
                return r;
            }
            if (depth > 8) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) r.Add(CloneValue(e, map, depth + 1));
                return r;
            }
            if (t.IsValueType ? t.Assembly == stubAsm || t.Namespace == "System" : !Serializable(t) || t.IsGenericType) return v;
            var n = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) throw new NullReferenceException("routine is null");
            if (!mb.go.activeInHierarchy || mb.destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = e };
            co.stack.Push(e);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            while (true)
            {
                if (co.done) return;
                if (co.stack.Count == 0) { co.done = true; return; }
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); } catch (Exception ex) { Log(ex); co.done = true; return; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator ne) { co.stack.Push(ne); continue; }
                co.wait = y;
                co.until = y is WaitForSeconds w ? time + w.seconds : 0;
                return;
            }
        }
        internal static void StopCoroutines(MonoBehaviour mb, Coroutine c, IEnumerator e)
        {
            foreach (var co in coroutines)
                if (co.owner == mb && (c == null && e == null || co == c || co.routine == e)) co.done = true;
        }
        static void TickCoroutines(bool endOfFrame)
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (!co.owner || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                var w = co.wait;
                if (endOfFrame) { if (w is WaitForEndOfFrame) Step(co); continue; }
                if (co.lastFrame == frame || w is WaitForEndOfFrame) continue;
                // Any yield value other than WaitForSeconds, WaitForEndOfFrame or an unfinished
                // Coroutine resumes in the next Update pass, so a WaitForFixedUpdate does not wait
                // for the fixed step as it does in Unity.
                if (w is WaitForSeconds ? time >= co.until - 1e-9 : !(w is Coroutine c) || c.done) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour mb, string name, float t, float repeat) => timers.Add(new Timer { mb = mb, name = name, due = time + t, repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var t in timers) if (t.mb == mb && (name == null || t.name == name)) t.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (var t in timers) if (!t.dead && t.mb == mb && t.name == name) return true;
            return false;
        }
        static void TickTimers()
        {
            int n = timers.Count;
            for (int i = 0; i < n; i++)
            {
                var t = timers[i];
                if (t.dead || time < t.due - 1e-9) continue;
                if (!t.mb) { t.dead = true; continue; }
                if (t.repeat > 0f) t.due += t.repeat; else t.dead = true;
                Call(t.mb, t.name, null);
            }
            timers.RemoveAll(t => t.dead);
        }

        static void StartPass()
        {
            for (int i = 0; i < live.Count; i++)
            {
                var c = live[i];
                if (!c.on || c.started) continue;
                c.started = true;
                var f = c.msgs.Start;
                if (f == null) continue;
                var r = Run(f, c, null);
                if (r is IEnumerator e && c is MonoBehaviour mb && c.on) StartCoroutine(mb, e);
            }
        }
        static void Pass(int which)
        {
            int n = live.Count;
            for (int i = 0; i < n; i++)
            {
                var c = live[i];
                if (!c.on || !c.started) continue;
                var f = which == 0 ? c.msgs.FixedUpdate : which == 1 ? c.msgs.Update : c.msgs.LateUpdate;
                if (f != null) Run(f, c, null);
            }
        }

        static Dictionary<(Collider, Collider), bool> pairs = new Dictionary<(Collider, Collider), bool>(), nextPairs = new Dictionary<(Collider, Collider), bool>();
        static readonly List<(Collider c, Bounds b)> active = new List<(Collider, Bounds)>();
        internal static bool Usable(Collider c) => !c.destroyed && c.enabled && !c.go.asset && c.go.activeInHierarchy;
        /// <summary>
        /// Pairs come from bounds overlap and need a trigger collider but no Rigidbody, whereas
        /// Unity needs a Rigidbody on one side; OnCollision messages are never sent.
        /// </summary>
        static void TriggerStep()
        {
            colliders.RemoveAll(c => c.destroyed);
            active.Clear();
            foreach (var c in colliders) if (Usable(c) && c.HasShape) active.Add((c, c.bounds));
            active.Sort((a, b) => a.b.min.x.CompareTo(b.b.min.x));
            nextPairs.Clear();
            for (int i = 0; i < active.Count; i++)
            {
                var (a, ab) = active[i];
                float maxX = ab.max.x;
                for (int j = i + 1; j < active.Count; j++)
                {
                    var (b, bb) = active[j];
                    if (bb.min.x >= maxX) break;
                    if (!a.isTrigger && !b.isTrigger || a.go == b.go) continue;
                    if (!Physics.Overlap(a, ab, b, bb)) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    nextPairs[key] = true;
                }
            }
            var list = new List<(Collider, Collider)>(nextPairs.Keys);
            foreach (var (a, b) in list)
            {
                int kind = pairs.ContainsKey((a, b)) ? 1 : 0;
                if (!Usable(a) || !Usable(b)) continue;
                SendTrigger(a.go, kind, b);
                if (Usable(a) && Usable(b)) SendTrigger(b.go, kind, a);
            }
            foreach (var (a, b) in pairs.Keys)
                if (!nextPairs.ContainsKey((a, b)) && Usable(a) && Usable(b)) { SendTrigger(a.go, 2, b); if (Usable(a) && Usable(b)) SendTrigger(b.go, 2, a); }
            (pairs, nextPairs) = (nextPairs, pairs);
        }

        /// <summary>
        /// Only OnMouseEnter, OnMouseExit and OnMouseDown are sent, while Unity also sends
        /// OnMouseOver, OnMouseUp, OnMouseUpAsButton and OnMouseDrag.
        /// </summary>
        static void MousePass()
        {
            GameObject over = null;
            var cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, float.PositiveInfinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Collide))
                over = hit.collider.go;
            if (hovered != over)
            {
                if (hovered) Send(hovered, "OnMouseExit", null);
                hovered = over;
                if (over) Send(over, "OnMouseEnter", null);
            }
            if (over && Input.GetMouseButtonDown(0)) Send(over, "OnMouseDown", null);
        }

        internal static void Frame()
        {
            inFrame = true;
            try
            {
                LoadPending();
                if (deadCount > 64 && deadCount > live.Count / 4) { live.RemoveAll(c => c.destroyed); cameras.RemoveAll(c => c.destroyed); deadCount = 0; }
                Input.BeginFrame();
                frame++;
                // Each frame advances by a fixed 1/60 s whatever the real elapsed time, unlike
                // Unity, which measures it.
                udt = 1.0 / 60.0; dt = udt * timeScale;
                time += dt; unscaledTime += udt;
                StartPass();
                fixedAcc += dt;
                // The fixed step is always 0.02 s in this stub, where Unity uses
                // Time.fixedDeltaTime.
                while (fixedAcc >= 0.02 - 1e-9)
                {
                    fixedAcc -= 0.02;
                    fixedTime += 0.02;
                    inFixed = true;
                    try { Pass(0); TriggerStep(); } finally { inFixed = false; }
                }
                MousePass();
                StartPass();
                Pass(1);
                TickCoroutines(false);
                TickTimers();
                Pass(2);
                TickCoroutines(true);
                for (int i = delayed.Count - 1; i >= 0; i--)
                    if (time >= delayed[i].Item2) { Destroy(delayed[i].Item1, 0f); delayed.RemoveAt(i); }
                FlushDestroys();
                LoadPending();
            }
            finally { inFrame = false; }
        }

        internal static void LoadScene(int index, LoadSceneMode mode)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene with build index " + index + " couldn't be loaded."); return; }
            pendingScene = index; pendingMode = mode;
        }
        static void LoadPending()
        {
            while (pendingScene >= 0)
            {
                int idx = pendingScene; var mode = pendingMode;
                pendingScene = -1;
                FlushDestroys();
                var old = activeScene;
                if (mode == LoadSceneMode.Single)
                {
                    foreach (var r in roots.ToArray()) if (!r.kept) DestroyGO(r);
                    hovered = null;
                    if (old >= 0) SceneManager.RaiseUnloaded(new Scene(old));
                    activeScene = idx;
                }
                BeginDefer();
                try { scenes[idx].build(); } catch (Exception e) { Log(e); }
                finally { EndDefer(); }
                SceneManager.RaiseLoaded(new Scene(idx), mode);
                var arr = live.ToArray();
                foreach (var c in arr) if (!c.destroyed && c.go.activeInHierarchy) Call(c, c.msgs.Get("OnLevelWasLoaded", true), idx);
                FlushDestroys();
            }
        }

        internal static void Quit()
        {
            if (Host.Quit) return;
            Host.Quit = true;
            foreach (var c in live.ToArray()) if (!c.destroyed && c.on) Call(c, c.msgs.Get("OnApplicationQuit", false));
        }
    }
}
