// Stand-in for the Unity engine's player loop: one Step() is one frame of fixed length. Runs the scripts' lifecycle
// by method name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus),
// coroutines, Invoke, the 2D physics step, animators, deferred destroys and scene loads. No window, no real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Coroutine> invokes = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int suspended;
        internal static int frame;
        internal static string pendingScene;

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            frame++;
            Time.Advance(FrameTime);
            RunStarts();
            // FixedUpdate runs exactly once per Step here, and physics advances by one fixed frame
            // times timeScale. Unity runs FixedUpdate zero or more times per frame as real time
            // catches up with the fixed timestep.
            CallAll("FixedUpdate");
            Physics2D.Step(FrameTime * Time.timeScale);
            CallAll("Update");
            RunCoroutines(false);
            RunInvokes();
            foreach (Animator a in FindAll(typeof(Animator)).ConvertAll(o => (Animator)o))
            {
                if (a.enabled) a.Advance(Time.deltaTime);
            }
            CallAll("LateUpdate");
            FlushDestroys();
            RunCoroutines(true);
            FlushDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        /// <summary>Runs Start of the scripts that have not started yet, as the engine does before it handles input.</summary>
        public static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                    Call(b, "OnApplicationFocus", true);
                }
            }
        }

        /// <summary>Removes every object, timer and cached asset: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            pendingScene = null;
            suspended = 0;
            Time.Reset();
            Physics2D.Reset();
            Social.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
        }

        static void CallAll(string method)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started && !b.destroyed) Call(b, method);
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<Object> FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found;
        }

        // ---- lifecycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (suspended == 0 && c.gameObject.activeInHierarchy) Wake(b);
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                Call(b, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            StopCoroutines(b, null);
            if (b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
        }

        /// <summary>Runs Awake and OnEnable of every active script not yet running (after a scene is built).</summary>
        internal static void WakeAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null) WakeTree(go);
            }
        }

        internal static void WakeTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed) Wake(b);
            }
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b) Sleep(b);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) SleepTree(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (suspended > 0) return;
            bool after = go.activeInHierarchy;
            if (after && !before) WakeTree(go);
            else if (before && !after) SleepTree(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || suspended > 0 || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.live)
            {
                b.live = false;
                Call(b, "OnDisable");
            }
        }

        // ---- calls by name ----

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("error: " + e);
        }

        internal static void SendMessage(GameObject go, string method, object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                // A method that no script defines is skipped silently. By default, Unity's
                // SendMessage requires a receiver and logs an error when none is found.
                if (c is MonoBehaviour && !c.destroyed && !go.destroyed) Call(c, method, args);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity reports a coroutine started on an inactive object as an error, not as a
                // plain log entry.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { routine = routine, method = method, owner = owner };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.waitFor = c.routine.Current;
            c.frame = frame;
            if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.timeAsDouble + w.seconds;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                bool ready;
                if (c.waitFor is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (c.waitFor is WaitForSeconds) ready = Time.timeAsDouble >= c.resumeAt - 1e-6;
                else ready = c.frame < frame;
                if (ready) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string method)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && (method == null || c.method == method))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Coroutine { owner = owner, method = method, resumeAt = Time.timeAsDouble + time });
        }

        static void RunInvokes()
        {
            foreach (Coroutine c in invokes.ToArray())
            {
                if (c.owner.destroyed)
                {
                    invokes.Remove(c);
                }
                else if (Time.timeAsDouble >= c.resumeAt - 1e-6)
                {
                    invokes.Remove(c);
                    Call(c.owner, c.method);
                }
            }
        }

        // ---- destroy and scenes ----

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!obj.destroyed) DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) SleepTree(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.gameObject.activeInHierarchy) Sleep(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    StopCoroutines(b, null);
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            }
            SceneManagement.SceneManager.active = new SceneManagement.Scene(name);
            suspended++;
            try
            {
                SceneManagement.SceneManager.RaiseLoaded();
            }
            finally
            {
                suspended--;
            }
            WakeAll();
        }

        /// <summary>Builds objects with their scripts asleep, then wakes them all (as a scene or a copy loads).</summary>
        internal static void Suspend(Action build)
        {
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
        }
    }
}
