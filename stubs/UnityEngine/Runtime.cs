// Stand-in for the engine's (UnityEngine) player loop: object registry, messages found by name
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...),
// coroutines, deferred Destroy, scenes and time. Driven by the host through Headless.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Runtime
    {
        internal const int DontDestroyScene = -1;
        private static int orderCounter;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<Exception> errors = new List<Exception>();
        private static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        internal static int suspended;
        internal static int sceneHandle = 1;
        internal static string sceneName = "";
        internal static int frameCount;
        internal static bool inFixedStep;
        internal static float time, unscaledTime, deltaTime, unscaledDeltaTime, fixedTime;
        private static float fixedAccumulator;
        private enum Phase { Update, EndOfFrame }

        /// <summary>Lets the other stand-ins forget what they recorded when the host resets the engine.</summary>
        internal static event Action Resetting;

        internal static int NextOrder() => ++orderCounter;

        internal static void Register(GameObject go)
        {
            go.sceneHandle = sceneHandle;
            objects.Add(go);
        }

        internal static void Reset()
        {
            Resetting?.Invoke();
            Physics2D.Reset();
            Application.quitRequested = false;
            Rewired.ReInput.Reset();
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            destroyQueue.Clear();
            sceneBuilders.Clear();
            sceneLoads.Clear();
            errors.Clear();
            suspended = 0;
            sceneHandle++;
            sceneName = "";
            frameCount = 0;
            time = unscaledTime = fixedTime = fixedAccumulator = 0;
            Time.timeScale = 1;
            // A fresh start draws the same numbers each time, so runs repeat.
            Random.InitState(0);
            Time.fixedDeltaTime = 0.02f;
        }

        internal static IEnumerable<T> Find<T>(bool includeInactive)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || go.transform.Root.owner.isPrefab || (!includeInactive && !go.activeInHierarchy)) continue;
                if (go is T g) yield return g;
                foreach (Component c in go.components.ToList())
                {
                    if (c is T t && !c.destroyed) yield return t;
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            c.order = NextOrder();
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (suspended == 0 && go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        // ---- messages ----

        internal static MethodInfo Message(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            messages[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message by name; an exception is logged and kept, as the engine logs it and goes on.</summary>
        internal static object Send(Component target, string name, object argument = null)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        /// <summary>Sends a message to every behaviour of an object that has it (collisions, animation events).</summary>
        internal static void SendToObject(GameObject go, string name, object argument)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.isActiveAndEnabled || (name.StartsWith("OnTrigger") || name.StartsWith("OnCollision")) && mb.owner.activeInHierarchy && !mb.destroyed)
                {
                    Send(mb, name, argument);
                }
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            StopRoutines(mb);
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.owner);
        }

        private static void SleepTree(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Sleep(mb);
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.owner.activeSelf) SleepTree(child.owner);
            }
        }

        /// <summary>Wakes everything built while the engine was suspended, in creation order.</summary>
        internal static void WakeAll()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelf == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelf = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (suspended > 0) return;
            bool now = go.activeInHierarchy;
            if (!was && now) WakeTree(go);
            else if (was && !now) SleepTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || !(b is MonoBehaviour mb) || !mb.awoken || !mb.owner.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void DestroyLater(Object target, float delay)
        {
            if (target is null) return;
            destroyQueue.Add((target, time + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target is null || target.destroyed) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) SleepTree(go);
                DestroyTree(go);
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (target is Transform t)
            {
                DestroyNow(t.owner);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopRoutines(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.owner);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.owner;
            if (go is null) return;
            SetScene(go.transform.Root, DontDestroyScene);
        }

        private static void SetScene(Transform t, int handle)
        {
            t.owner.sceneHandle = handle;
            foreach (Transform child in t.children) SetScene(child, handle);
        }

        // ---- coroutines ----

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int yieldFrame;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle, IEnumerator routine)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner == owner && (handle == null && routine == null || r.handle == handle || r.stack.Contains(routine)))
                {
                    Finish(r);
                }
            }
        }

        private static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => ReferenceEquals(r.owner, owner)).ToList()) Finish(r);
        }

        private static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        private static void Advance(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    Finish(r);
                    return;
                }
                if (!routines.Contains(r)) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        Finish(r);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = current;
                r.yieldFrame = frameCount;
                if (current is WaitForSeconds w) r.resumeAt = time + w.seconds;
                else if (current is WaitForSecondsRealtime wr) r.resumeAt = unscaledTime + wr.seconds;
                return;
            }
        }

        private static bool Ready(Routine r, Phase phase)
        {
            switch (r.wait)
            {
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                case Coroutine c:
                    return phase == Phase.Update && c.done;
                case AsyncOperation op:
                    return phase == Phase.Update && op.isDone;
                default:
                    if (phase != Phase.Update || frameCount <= r.yieldFrame) return false;
                    switch (r.wait)
                    {
                        case WaitForSeconds _:
                            return time >= r.resumeAt;
                        case WaitForSecondsRealtime _:
                            return unscaledTime >= r.resumeAt;
                        case CustomYieldInstruction custom:
                            return !custom.keepWaiting;
                        default:
                            // Any other yielded value, null included, resumes in the next frame's
                            // Update phase. The engine resumes a WaitForFixedUpdate after the next
                            // fixed step instead.
                            return true;
                    }
            }
        }

        private static void RunRoutines(Phase phase)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.owner.activeInHierarchy)
                {
                    Finish(r);
                    continue;
                }
                if (Ready(r, phase)) Advance(r);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation RequestScene(string name, bool async)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name, requestFrame = frameCount };
            if (!async) op.requestFrame = -1;
            sceneLoads.Add(op);
            return op;
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.transform.parentTransform is null && go.sceneHandle != DontDestroyScene && !go.isPrefab) DestroyNow(go);
            }
            sceneHandle++;
            sceneName = name;
            sceneBuilders.TryGetValue(name, out Action builder);
            Build(builder);
        }

        internal static void Build(Action builder)
        {
            suspended++;
            try
            {
                builder?.Invoke();
            }
            finally
            {
                suspended--;
            }
            if (suspended == 0)
            {
                WakeAll();
                // What the new objects destroyed while waking goes at the end of this frame, before any Start.
                DestroyDue();
            }
        }

        private static void LoadPendingScenes()
        {
            foreach (AsyncOperation op in sceneLoads.ToList())
            {
                if (!op.allowSceneActivation || op.requestFrame >= frameCount) continue;
                sceneLoads.Remove(op);
                LoadNow(op.sceneName);
                op.isDone = true;
            }
        }

        // ---- the frame ----

        internal static void Frame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * Time.timeScale;
            unscaledTime += dt;
            time += deltaTime;
            Rewired.ReInput.BeginFrame();
            StartPending();
            fixedAccumulator += deltaTime;
            // Unlike the engine, this has no Time.maximumDeltaTime cap. A single Frame(1) with
            // fixedDeltaTime 0.02 runs FixedUpdate and Physics2D.Step about 50 times in a row.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics2D.Step();
                }
                finally
                {
                    inFixedStep = false;
                }
            }
            CallAll("Update");
            RunRoutines(Phase.Update);
            CallAll("LateUpdate");
            Camera.UpdateVisibility();
            RunRoutines(Phase.EndOfFrame);
            DestroyDue();
            LoadPendingScenes();
        }

        private static void DestroyDue()
        {
            foreach (var entry in destroyQueue.ToList())
            {
                if (entry.time <= time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.target);
                }
            }
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        /// <summary>Calls the message on the behaviours live when the phase starts: one enabled during it waits for the next frame.</summary>
        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.started && b.isActiveAndEnabled && Message(b.GetType(), message) != null).ToList())
            {
                if (mb.isActiveAndEnabled) Send(mb, message);
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                // Only OnApplicationQuit is sent. The engine also disables and destroys every
                // object when the application quits.
                if (mb.awoken && !mb.destroyed) Send(mb, "OnApplicationQuit");
            }
        }
    }
}
