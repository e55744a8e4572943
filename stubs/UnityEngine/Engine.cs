// Stand-in for the Unity engine: the part that runs the game. It keeps the live objects, runs one
// frame per Step (Start, triggers, Update, coroutines, LateUpdate, end of frame), clones hierarchies,
// loads scenes from builders that the host registers, and delivers messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool building;
        internal static bool makingAssets;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string pendingScene;
        internal static string activeScene = "";

        public const float FrameLength = 1f / 30f;

        /// <summary>Forgets every object, scene, asset and coroutine, and resets time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); scenes.Clear(); buildOrder.Clear();
            assets.Clear(); touching.Clear(); pendingScene = null; activeScene = "";
            Time.Reset(); Input.Reset(); Application.quitRequested = false;
            EventSystems.EventSystem.current = new EventSystems.EventSystem();
        }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; buildOrder.Add(name); }
        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;
        internal static string SceneName(int index) => buildOrder[index];

        /// <summary>Runs maker with every object it creates kept as an asset (a prefab): never found, never updated.</summary>
        public static T MakeAsset<T>(Func<T> maker)
        {
            bool was = makingAssets;
            makingAssets = true;
            try { return maker(); } finally { makingAssets = was; }
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        /// <summary>Loads a scene now: destroys every object not kept, runs its builder, then wakes what it built.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject g in objects.ToList())
                if (g.live && g.transform.parent == null && !g.kept) DestroyNow(g);
            activeScene = name;
            building = true;
            try { scenes[name](); } finally { building = false; }
            foreach (GameObject g in objects.ToList())
                if (g.live && g.transform.parent == null && g.activeInHierarchy) Activate(g);
        }

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.live && g.transform.parent == null);

        internal static IEnumerable<T> FindAll<T>() =>
            objects.ToList().Where(g => g.live && g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; c.Awaken(); }
            if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) CallMethod(mb, "OnEnable", null, false);
        }

        internal static void Activate(GameObject g)
        {
            if (!g.live || building) return;
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components.ToList())
                {
                    if (c.destroyed || c.go != t.go || !t.go.activeInHierarchy) continue;
                    Wake(c);
                }
            }
        }

        internal static void Deactivate(GameObject g)
        {
            if (!g.live) return;
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in t.go.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken && b.enabled) CallMethod(b, "OnDisable", null, false);
            }
        }

        internal static void Destroy(Object o)
        {
            if (!o.pendingDestroy) { o.pendingDestroy = true; toDestroy.Add(o); }
        }

        /// <summary>
        /// Destroying sends OnDisable to awake, enabled scripts, but OnDestroy is never called,
        /// unlike Unity, which sends it to each destroyed script.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                foreach (Transform t in g.transform.SelfAndDescendants().ToList())
                {
                    t.go.destroyed = true;
                    foreach (Component c in t.go.components) c.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) CallMethod(b, "OnDisable", null, false);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- reflection helpers ----

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            return methodCache[(type, name)] = list.ToArray();
        }

        /// <summary>The method of that name that takes value (or nothing, when value is null or no one-parameter form fits).</summary>
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo[] ms = Methods(type, name);
            if (value != null)
            {
                MethodInfo one = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (one != null) return one;
            }
            return ms.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        internal static bool CallMethod(object target, string name, object value, bool passValue)
        {
            MethodInfo m = FindMethod(target.GetType(), name, passValue ? value : null);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                LogException(e.InnerException);
                return true;
            }
            // Only a Start that returns IEnumerator is run as a coroutine. Unity also runs message
            // methods such as OnTriggerEnter as coroutines when they return IEnumerator.
            if (result is IEnumerator routine && target is MonoBehaviour mb && name == "Start") StartCoroutine(mb, routine);
            return true;
        }

        /// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
        static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waiting = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.timeAsDouble + w.seconds - 1e-6;
                return;
            }
            co.done = true;
        }

        static bool Alive(Coroutine co) => !co.done && co.owner && co.owner.go.live && co.owner.go.activeInHierarchy;

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!Alive(co)) continue;
                if (endOfFrame != co.waiting is WaitForEndOfFrame) continue;
                if (co.waiting is WaitForSeconds && Time.timeAsDouble < co.resumeAt) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => !Alive(co));
        }

        // ---- the frame ----

        static IEnumerable<MonoBehaviour> Running() =>
            objects.ToList().Where(g => g.live && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(b => !b.destroyed && b.awoken && b.enabled);

        /// <summary>Runs one frame of FrameLength seconds of game time.</summary>
        public static void Step()
        {
            Time.Advance(FrameLength);
            foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
            {
                if (b.destroyed || !b.enabled || !b.go.activeInHierarchy || b.started) continue;
                b.started = true;
                CallMethod(b, "Start", null, false);
            }
            foreach (Animator a in FindAll<Animator>().Where(a => !a.entered && a.enabled).ToList())
            {
                a.entered = true;
                a.Fire("", true);
            }
            StepTriggers();
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToList())
                if (!b.destroyed && b.enabled && b.go.activeInHierarchy) CallMethod(b, "Update", null, false);
            StepCoroutines(false);
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToList())
                if (!b.destroyed && b.enabled && b.go.activeInHierarchy) CallMethod(b, "LateUpdate", null, false);
            StepCoroutines(true);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static void StepTriggers()
        {
            var colliders = FindAll<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Any enabled trigger is tested against every other enabled collider, and no Rigidbody
            // is needed. Unity sends trigger messages only when at least one of the pair has a
            // Rigidbody.
            foreach (Collider a in colliders.Where(c => c.isTrigger))
                foreach (Collider b in colliders)
                {
                    if (a == b || (b.isTrigger && now.Contains((b, a)))) continue;
                    if (a.Bounds().Intersects(b.Bounds())) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool enter = !touching.Contains((a, b));
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                {
                    if (!self || !other || !self.go.live || !other.go.live) continue;
                    foreach (MonoBehaviour mb in self.go.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (enter) CallMethod(mb, "OnTriggerEnter", other, true);
                        CallMethod(mb, "OnTriggerStay", other, true);
                    }
                }
            }
            // Pairs that stop overlapping are simply dropped, so OnTriggerExit is never sent,
            // unlike Unity, which sends it when the overlap ends.
            touching = now;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            copy.transform.localScale = src.transform.lossyScale;
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy && !building) Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, activeSelfValue = src.activeSelfValue };
            map[src] = g;
            if (src.transform is RectTransform)
            {
                g.components.Remove(g.transform);
                var rt = new RectTransform { go = g };
                g.components.Insert(0, rt);
                g.SetTransform(rt);
            }
            map[src.transform] = g.transform;
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.go, g.transform, map);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized) f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(MapValue(a.GetValue(i), map), i);
                    return na;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list) nl.Add(MapValue(e, map));
                    return nl;
            }
            Type type = v.GetType();
            if (type.IsClass && type.Assembly == typeof(Engine).Assembly && !(v is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
