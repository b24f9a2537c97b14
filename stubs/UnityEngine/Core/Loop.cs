// Stand-in for Unity's player loop and scene registry: the host drives frames and builds each scene's objects through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Loop
    {
        public const float FrameStep = 1f / 30f;

        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Queue<KeyValuePair<string, AsyncOperation>> pendingLoads = new Queue<KeyValuePair<string, AsyncOperation>>();

        // Builds the objects of a scene by name; set by the host.
        public static Action<string> SceneBuilder;
        public static event Action<string> SceneLoaded;
        public static string LoadedScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Register(GameObject go) { sceneObjects.Add(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return sceneObjects.Where(g => !g.destroyed).ToArray();
        }

        internal static void MoveBetweenAssetAndScene(GameObject go, bool toAsset)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                GameObject g = t.gameObject;
                if (g.isAsset == toAsset) continue;
                g.isAsset = toAsset;
                if (toAsset) sceneObjects.Remove(g);
                else
                {
                    sceneObjects.Add(g);
                    g.wasActive = false;
                    foreach (Component c in g.components) Lifecycle.Track(c);
                }
            }
        }

        // Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys.
        public static void Frame()
        {
            Time.Advance(FrameStep);
            if (pendingLoads.Count > 0) StepLoad();
            Lifecycle.StartPending();
            // FixedUpdate is sent exactly once per frame here, after Start, whereas Unity runs it
            // zero or more times per frame to keep pace with its fixed timestep.
            Lifecycle.Broadcast("FixedUpdate");
            Lifecycle.Broadcast("Update");
            Lifecycle.EngineUpdate();
            Invokes.Tick();
            Coroutines.Tick(false);
            Lifecycle.Broadcast("LateUpdate");
            Coroutines.Tick(true);
            FlushDestroys();
        }

        /// <summary>
        /// Unlike Unity, where SceneManager.LoadScene takes effect on the next frame, this destroys
        /// the old root objects and builds the new scene at once, within the call.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in SceneObjects())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            LoadedScene = name;
            SceneBuilder?.Invoke(name);
            SceneLoaded?.Invoke(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Enqueue(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        // A load reports 0.45 then 0.9 on two frames, as Unity stops at 0.9 before activation, then loads.
        static void StepLoad()
        {
            var next = pendingLoads.Peek();
            if (next.Value.progress < 0.9f)
            {
                next.Value.progress += 0.45f;
                return;
            }
            pendingLoads.Dequeue();
            LoadScene(next.Key);
            next.Value.progress = 1f;
            next.Value.isDone = true;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void FlushDestroys()
        {
            var due = pendingDestroy.Where(p => p.Value <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due)
                if (p.Key) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyed) return;
                Transform[] tree = go.transform.SelfAndDescendants().ToArray();
                // As in Unity, the whole tree gets OnDisable before any OnDestroy.
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray())
                        Lifecycle.Deactivate(c);
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray())
                        Lifecycle.Remove(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.parentT = null;
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                    sceneObjects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity refuses it and
                // logs an error.
                if (c is Transform) return;
                Lifecycle.Remove(c);
                c.destroyed = true;
                c._go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Runs game code the way Unity does: an exception is logged and the frame goes on.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogException(e);
            }
        }
    }

    internal static class Messages
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // The most derived method of that name, private ones included, below the engine's own classes.
        internal static MethodInfo FindByName(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            cache[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindByName(mb.GetType(), message);
            if (m == null || (m.GetParameters().Length == 1 && args.Length == 0)) return;
            object[] callArgs = m.GetParameters().Length == 0 ? null : args;
            Loop.Guard(() =>
            {
                object r = m.Invoke(mb, callArgs);
                if (r is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            });
        }
    }

    internal static class Lifecycle
    {
        static readonly List<Behaviour> behaviours = new List<Behaviour>();

        internal static void Track(Component c)
        {
            if (c is Behaviour b && !behaviours.Contains(b)) behaviours.Add(b);
        }

        internal static void OnAdded(Component c)
        {
            Track(c);
            if (c._go.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableSent && mb._go.activeInHierarchy && !mb.destroyed)
            {
                mb.enableSent = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        internal static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb) || !mb.enableSent) return;
            mb.enableSent = false;
            Messages.Send(mb, "OnDisable");
            Coroutines.Stop(mb, co => true);
        }

        internal static void RefreshActive(Transform root)
        {
            foreach (Transform t in root.SelfAndDescendants().ToArray())
            {
                GameObject go = t.gameObject;
                bool now = go.activeInHierarchy;
                if (now == go.wasActive) continue;
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (now) Activate(c);
                    else Deactivate(c);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (mb.enabled && mb._go.activeInHierarchy) Activate(mb);
            else if (!mb.enabled && mb.enableSent)
            {
                mb.enableSent = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        internal static void Remove(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                Coroutines.Stop(mb, co => true);
                Invokes.Cancel(mb, null);
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
            }
            if (c is Behaviour b) behaviours.Remove(b);
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb._go != null && mb._go.activeInHierarchy)
                    yield return mb;
        }

        internal static void StartPending()
        {
            foreach (MonoBehaviour mb in Running())
            {
                if (mb.started || !mb.awoken) continue;
                mb.started = true;
                Messages.Send(mb, "Start");
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Running())
                if (mb.started && !mb.destroyed) Messages.Send(mb, message);
        }

        internal static void EngineUpdate()
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (!(b is MonoBehaviour) && !b.destroyed && b.enabled && b._go != null && b._go.activeInHierarchy)
                    Loop.Guard(b.OnEngineUpdate);
        }
    }
}
