// Stand-in of Unity's player loop: object registry, lifecycle messages, coroutines, Destroy and scene loads on simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Anything a coroutine can wait on until it is done (web requests, scene loads).</summary>
    public interface IDoneWaitable { bool isDone { get; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> ready;
        internal bool done;
        internal string methodName;
    }

    internal static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
        internal static readonly List<string> loadedScenes = new List<string>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static string activeScene = "";
        internal static string buildingScene;
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        internal class SceneLoad { public string name; public bool additive; public bool unload; public AsyncOperation op; }

        internal static void Register(GameObject go)
        {
            go.sceneName = buildingScene ?? activeScene;
            objects.Add(go);
        }

        internal static List<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name (0 or 1 argument), as Unity does; exceptions are logged, not thrown.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            object result = null;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { withArg ? arg : (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null, false);
        }
        static void Enable(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.enabled || mb.enabledCalled) return;
            mb.enabledCalled = true;
            Call(mb, "OnEnable", null, false);
        }
        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledCalled) return;
            mb.enabledCalled = false;
            Call(mb, "OnDisable", null, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy)
            {
                Awake(mb);
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
            }
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) { Awake(mb); if (go.activeInHierarchy) Enable(mb); }
                else { Disable(mb); StopCoroutines(mb, x => true); }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf && !child.gameObject.destroyed) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (value) Enable(mb); else Disable(mb);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.ready != null)
                {
                    if (!c.ready()) return;
                    c.ready = null;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; break; }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; break; }
                    continue;
                }
                object y = top.Current;
                int frame = Time.frameCount;
                if (y is WaitForSeconds ws) { float until = Time.time + ws.seconds; c.ready = () => Time.time >= until - 1e-5f; }
                else if (y is Coroutine other) { c.ready = () => other.done; }
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                else if (y is IDoneWaitable w) { c.ready = () => w.isDone; }
                else { c.ready = () => Time.frameCount > frame; }
                return;
            }
            coroutines.Remove(c);
        }

        // ---- Destroy ----
        internal static void QueueDestroy(Object obj) { toDestroy.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (wasActive) Disable(mb);
                        if (mb.awoken) Call(mb, "OnDestroy", null, false);
                        Forget(mb);
                    }
                    c.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t) { DestroyNow(t.gameObject); }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.gameObject.activeInHierarchy) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy", null, false);
                    Forget(mb);
                }
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
        }

        // ---- the frame ----
        internal static void Frame()
        {
            // Unlike Unity, a frame here runs no FixedUpdate, physics or rendering, only Start,
            // Update, coroutines, LateUpdate and end-of-frame work, on time moved by Time.Advance
            // rather than a real clock.
            Time.Advance();
            // Start, before the first Update of each script
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = AllBehaviours().Where(mb => !mb.started && mb.awoken && mb.isActiveAndEnabled).ToList();
                if (pending.Count == 0) break;
                foreach (var mb in pending)
                {
                    if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
            foreach (var mb in AllBehaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update", null, false);
            foreach (var c in coroutines.ToList())
                if (!c.done && !c.owner.destroyed) Step(c);
            foreach (var mb in AllBehaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, false);
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            foreach (var d in toDestroy.ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d);
            }
            Input.EndFrame();
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (var load in loads) DoSceneLoad(load);
        }

        static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        // ---- scenes ----
        internal static AsyncOperation QueueSceneLoad(string name, bool additive, bool unload)
        {
            var op = new AsyncOperation();
            pendingLoads.Add(new SceneLoad { name = name, additive = additive, unload = unload, op = op });
            return op;
        }

        static void DoSceneLoad(SceneLoad load)
        {
            if (load.unload)
            {
                foreach (var go in objects.Where(o => o.sceneName == load.name && o.transform.parent == null).ToList()) DestroyNow(go);
                loadedScenes.Remove(load.name);
                load.op.done = true;
                return;
            }
            if (!load.additive)
            {
                foreach (var go in objects.Where(o => o.sceneName != DontDestroyScene && o.transform.parent == null).ToList()) DestroyNow(go);
                loadedScenes.Clear();
                activeScene = load.name;
            }
            loadedScenes.Add(load.name);
            Debug.Log("Scene loaded: " + load.name);
            buildingScene = load.name;
            // Unlike Unity, which builds a scene from the build's data, the scene holds only the
            // objects made during Player.RaiseSceneLoaded; Register tags them with this scene
            // through buildingScene.
            try { Player.RaiseSceneLoaded(load.name); }
            finally { buildingScene = null; }
            load.op.done = true;
            foreach (var mb in AllBehaviours().ToList())
                if (!mb.destroyed) Call(mb, "OnLevelWasLoaded", SceneManagement.SceneManager.BuildIndexOf(load.name), true);
        }

        internal static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);   // as when the app quits: OnDisable, OnDestroy
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); pendingLoads.Clear();
            loadedScenes.Clear(); exceptions.Clear();
            activeScene = ""; buildingScene = null;
        }
    }
}
