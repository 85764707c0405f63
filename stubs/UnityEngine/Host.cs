// Stand-in for the Unity engine: the player loop. A host (the example runner or a test) drives it through
// Host.Frame(dt); Host.Reset() starts again from an empty engine, as a fresh start of the game would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour mb, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static string pendingScene;
        /// <summary>Builders of the scenes a host knows, by name: SceneManager.LoadScene runs them.</summary>
        public static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        /// <summary>Exceptions that messages threw; Unity logs them and goes on, and so does the stand-in.</summary>
        public static List<Exception> Exceptions = new List<Exception>();

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToArray();
        internal static IEnumerable<Component> SceneComponents() =>
            SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();

        /// <summary>One frame: Start for new behaviours, Update, Invoke, coroutines, LateUpdate, end of frame.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            // Each frame sends no FixedUpdate and no OnGUI, and it runs no physics step, unlike
            // Unity, which calls FixedUpdate on its fixed timestep.
            Time.Advance(dt);
            var behaviours = SceneComponents().OfType<MonoBehaviour>().ToArray();
            foreach (var mb in behaviours)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; Send(mb, "Start"); }
            foreach (var mb in SceneComponents().OfType<MonoBehaviour>().ToArray())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(inv);
                if (inv.mb) Send(inv.mb, inv.method);
            }
            StepCoroutines(false);
            foreach (var mb in SceneComponents().OfType<MonoBehaviour>().ToArray())
                if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            StepCoroutines(true);
            foreach (var d in pendingDestroy.Where(d => d.at <= Time.time).ToArray())
            {
                pendingDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        /// <summary>Runs frames of dt until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        /// <summary>Unloads the scene's objects, makes the named scene active and builds it with its builder, if any.</summary>
        public static void LoadScene(string name)
        {
            foreach (var g in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(g);
            SceneManager.active = name;
            // A scene name with no registered builder still becomes the active scene, and that
            // scene is left empty. Unity instead logs an error for a scene that is not in the
            // build and keeps the current scene.
            if (SceneBuilders.TryGetValue(name, out var build)) build();
        }

        /// <summary>
        /// An empty engine: no objects, PlayerPrefs, assets, time or input, as at a fresh start of the game. The static
        /// fields of the given assemblies (the game's scripts) are set back to their initial values too.
        /// </summary>
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (var a in assemblies.Prepend(typeof(Host).Assembly))
            {
                if (!initial.TryGetValue(a, out var fields))
                {
                    initial[a] = fields = new List<(FieldInfo, object)>();
                    foreach (var t in a.GetTypes().Where(t => !t.ContainsGenericParameters))
                    {
                        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                        foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly) fields.Add((f, f.GetValue(null)));
                    }
                }
                foreach (var (f, v) in fields)
                    f.SetValue(null, v is ICollection && !(v is Array) ? Activator.CreateInstance(v.GetType()) : v);
            }
        }
        /// <summary>Each static field's value at the first Reset; collections come back empty.</summary>
        static readonly Dictionary<Assembly, List<(FieldInfo, object)>> initial = new Dictionary<Assembly, List<(FieldInfo, object)>>();

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
                if (b.enableCalled) SetEnabledState(b, false);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || !b.alive) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.alive && b.gameObject.activeInHierarchy && !b.enableCalled) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.enableCalled == on) return;
            b.enableCalled = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.transform.m_Parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.alive = false;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.alive = false;
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.enableCalled) SetEnabledState(b, false);
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.alive = false;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name and parameter count, whatever its access, as Unity finds messages.</summary>
        public static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            if (messageCache.TryGetValue((type, name, parameters), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return messageCache[(type, name, parameters)] = m;
        }

        /// <summary>
        /// Calls the named method on a behaviour if it has one, as the engine and its plug-ins send messages: one that
        /// returns IEnumerator is started as a coroutine, and an exception is logged and kept in Exceptions.
        /// </summary>
        public static bool Send(Behaviour b, string method, params object[] args)
        {
            var m = FindMessage(b.GetType(), method, args.Length);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(b, args);
                if (result is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return true;
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.alive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { Report(e); c.done = true; return; }
            var y = c.routine.Current;
            c.waitingOn = y;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) c.waitingOn = StartCoroutine(c.owner, nested);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (endOfFrame) return c.waitingOn is WaitForEndOfFrame;
            if (c.waitingOn is WaitForEndOfFrame || c.steppedFrame == Time.frameCount) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine nested: return nested.done;
                default: return true;
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.done && (!c.owner.alive || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (c.done) { coroutines.Remove(c); continue; }
                bool ready;
                try { ready = Ready(c, endOfFrame); }
                catch (Exception e) { Report(e); c.done = true; continue; }
                if (ready) Step(c);
            }
        }
    }
}
