// Stand-in for the Unity player loop (not a Unity type), part one: registry of live objects, the engine's messages by
// reflection, frames on a simulated clock, destroy at end of frame. Part two (EngineLoop.Content.cs) holds Instantiate's
// cloning, the placeholders for unauthored scene content, and the scenes that the host declares.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        public static event Action FrameUpdated;
        public static event Action PhysicsStepped;
        /// <summary>Raised by Reset, so that the other stand-ins drop what they hold from the run before.</summary>
        public static event Action Resetting;
        /// <summary>
        /// Frames advance a simulated clock: a Step without an argument always counts FrameLength
        /// seconds of unscaled time, unlike Unity, where frame time comes from the real time
        /// elapsed.
        /// </summary>
        public static float FrameLength = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> allComponents = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static bool BuildingPrefab;
        static readonly Assembly stubs = typeof(EngineLoop).Assembly;

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(Component c) { allComponents.Add(c); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && g.IsLive).ToArray(); }
        public static IEnumerable<GameObject> Roots() { return LiveObjects().Where(g => g.transform.parent == null); }
        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject)) return LiveObjects().Where(g => g.activeInHierarchy).ToArray();
            return allComponents.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.owner.IsLive && c.owner.activeInHierarchy).ToArray();
        }
        public static bool IsGameType(Type t) { return t.Assembly != stubs && !t.Assembly.GetName().Name.StartsWith("System"); }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(type, name)] = m;
        }
        // Calls a message; returns whether the receiver has it. An exception is logged and the frame goes on.
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = FindMethod(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message whose method returns an IEnumerator runs as a coroutine here, Update
                // and Awake included. Unity runs Start and certain event messages that way but
                // reports a script error for an Update written as a coroutine.
                if (result is IEnumerator routine && b.gameObject.activeInHierarchy) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
        }
        static void Enable(MonoBehaviour b)
        {
            if (b.enabledCalled || b.destroyed || !b.enabledFlag || !b.owner.activeInHierarchy) return;
            b.enabledCalled = true;
            Call(b, "OnEnable");
        }
        static void Disable(MonoBehaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Call(b, "OnDisable");
        }

        // Awake and OnEnable for what has just come alive, object by object.
        internal static void Wake(IEnumerable<GameObject> gos)
        {
            foreach (var go in gos.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b) { Awaken(b); if (go.activeInHierarchy) Enable(b); }
            }
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b && !sceneBuilding && c.owner.IsLive && c.owner.activeInHierarchy) { Awaken(b); Enable(b); }
        }
        internal static void ActivationChanged(GameObject go, bool before)
        {
            if (!go.IsLive || sceneBuilding || before == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Wake(Tree(go));
            else
                foreach (var g in Tree(go))
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour b) { Disable(b); b.StopAllCoroutines(); }
        }
        internal static void EnabledChanged(Behaviour c)
        {
            if (!(c is MonoBehaviour b) || !c.owner.IsLive) return;
            if (c.enabledFlag) { if (b.owner.activeInHierarchy) { Awaken(b); Enable(b); } }
            else Disable(b);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay) { pendingDestroy.Add((obj, Time.time + delay)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in Tree(go).Reverse())
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (c.owner.IsLive) { Disable(b); if (b.awoken) Call(b, "OnDestroy"); }
                b.StopAllCoroutines();
                b.invokes.Clear();
            }
            c.destroyed = true;
            c.owner.components.Remove(c);
            allComponents.Remove(c);
        }

        // ---- frames ----
        static float fixedAccumulator;
        public static void Step() { Step(FrameLength); }
        public static void Step(float unscaled)
        {
            Time.BeginFrame(unscaled);
            foreach (var b in Behaviours()) if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var b in Behaviours()) if (b.started) Call(b, "FixedUpdate");
                Guard(PhysicsStepped);
                Time.inFixedStep = false;
            }
            foreach (var b in Behaviours()) if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (var b in Behaviours()) if (b.started && Running(b)) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            Guard(FrameUpdated);
            foreach (var b in Behaviours()) if (b.started && Running(b)) Call(b, "LateUpdate");
            RunCoroutines(true);
            // Scheduled destroys take effect only here, after LateUpdate and the end-of-frame
            // coroutines, so a WaitForEndOfFrame coroutine still finds an object scheduled for
            // this frame. Unity completes destruction before rendering, which comes before
            // WaitForEndOfFrame resumes.
            foreach (var d in pendingDestroy.Where(p => p.at <= Time.time).ToArray())
            {
                pendingDestroy.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
            SceneLoads();
            Input.EndFrame();
        }
        static void Guard(Action a)
        {
            if (a == null) return;
            foreach (Action h in a.GetInvocationList())
            {
                try { h(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
        static bool Running(MonoBehaviour b) { return !b.destroyed && b.enabledFlag && b.owner.activeInHierarchy; }
        static MonoBehaviour[] Behaviours()
        {
            return allComponents.OfType<MonoBehaviour>().Where(b => Running(b) && b.owner.IsLive && b.awoken).ToArray();
        }
        static void RunInvokes()
        {
            foreach (var b in allComponents.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.invokes.Count > 0).ToArray())
                foreach (var i in b.invokes.ToArray())
                {
                    if (i.at > Time.time || !b.invokes.Contains(i)) continue;
                    if (i.repeat >= 0) i.at += Math.Max(i.repeat, 0.0001f); else b.invokes.Remove(i);
                    if (b.owner.activeInHierarchy || i.repeat < 0) Call(b, i.method);
                }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) co.Step();
                if (co.done) coroutines.Remove(co);
            }
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += FrameLength) Step();
        }
        /// <summary>Runs frames until the condition holds or the simulated seconds run out; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds && !condition(); t += FrameLength) Step();
            return condition();
        }

        /// <summary>Destroys everything and resets the clock, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            objects.Clear();
            allComponents.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            Time.Reset();
            PlayerPrefs.Reload();
            Input.Clear();
        }
    }
}
