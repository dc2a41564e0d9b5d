// Stand-in for the Unity engine (not available here): just what src/ calls, plain.
// The run loop that a host (the start, the tests) drives: scenes, messages, frames, coroutines, trigger events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class EngineHost
    {
        internal static readonly List<GameObject> list_objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> dict_scenes = new Dictionary<string, Action>();
        internal static event Action<string> SceneLoaded;

        private static readonly List<MonoBehaviour> list_behaviours = new List<MonoBehaviour>();
        private static readonly List<Collider> list_colliders = new List<Collider>();
        private static readonly List<Coroutine> list_coroutines = new List<Coroutine>();
        private static readonly Dictionary<long, Collider[]> dict_touching = new Dictionary<long, Collider[]>();
        private static readonly HashSet<long> set_ignored = new HashSet<long>();
        private static readonly List<AsyncOperation> list_loads = new List<AsyncOperation>();
        private static readonly Dictionary<string, MethodInfo> dict_methods = new Dictionary<string, MethodInfo>();
        private static string str_pendingScene;
        private static bool b_building;
        private static int i_frame;
        private static int i_nextId;

        internal static int NextId()
        {
            return ++i_nextId;
        }

        /// <summary>
        /// Clears every object (kept ones too), the saved prefs, the input and the clock.
        /// </summary>
        internal static void Reset()
        {
            foreach (GameObject go in list_objects.ToArray())
                go.DestroyTree();
            list_objects.Clear();
            list_behaviours.Clear();
            list_colliders.Clear();
            list_coroutines.Clear();
            dict_touching.Clear();
            set_ignored.Clear();
            list_loads.Clear();
            dict_scenes.Clear();
            SceneLoaded = null;
            str_pendingScene = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.ResetState();
            Application.ResetState();
            PlayerPrefs.DeleteAll();
            Handheld.i_vibrations = 0;
            Gizmos.list_drawn.Clear();
        }

        // ------------------------------------------------ scenes

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.
        /// </summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in list_objects.ToArray())
            {
                if (!go.b_destroyed && go.transform.parent == null && !go.b_keep)
                    Object.Destroy(go);
            }
            b_building = true;
            try
            {
                dict_scenes[name]();
            }
            finally
            {
                b_building = false;
            }
            foreach (MonoBehaviour mb in list_behaviours.ToArray())
            {
                if (!mb.b_awoken && mb.gameObject.activeInHierarchy)
                    Awake(mb);
            }
            if (SceneLoaded != null)
                SceneLoaded(name);
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            if (!dict_scenes.ContainsKey(name))
            {
                Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            str_pendingScene = name;
            AsyncOperation op = new AsyncOperation();
            list_loads.Add(op);
            return op;
        }

        // ------------------------------------------------ frames

        /// <summary>
        /// One frame: Start of new behaviours, trigger events, Update, coroutines, LateUpdate, then a pending scene load.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            i_frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (MonoBehaviour mb in list_behaviours.ToArray())
            {
                if (!mb.b_started && mb.b_awoken && Runs(mb))
                {
                    mb.b_started = true;
                    object result = Send(mb, "Start");
                    if (result is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }

            // Trigger events are checked once per frame, and no FixedUpdate is sent in this loop,
            // unlike Unity, which steps physics and sends FixedUpdate on a fixed timestep, zero or
            // more times a frame.
            StepPhysics();

            foreach (MonoBehaviour mb in list_behaviours.ToArray())
            {
                if (mb.b_started && Runs(mb))
                    Send(mb, "Update");
            }

            foreach (Coroutine co in list_coroutines.ToArray())
            {
                if (co.b_done || co.i_frame == i_frame)
                    continue;
                if (co.mb_owner.b_destroyed || !co.mb_owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                if (Ready(co))
                    Advance(co);
            }

            foreach (MonoBehaviour mb in list_behaviours.ToArray())
            {
                if (mb.b_started && Runs(mb))
                    Send(mb, "LateUpdate");
            }

            if (str_pendingScene != null)
            {
                string name = str_pendingScene;
                str_pendingScene = null;
                LoadScene(name);
                foreach (AsyncOperation op in list_loads)
                    op.isDone = true;
                list_loads.Clear();
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.b_destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // ------------------------------------------------ components and messages

        internal static void Added(Component c)
        {
            if (c is Collider col)
                list_colliders.Add(col);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            list_behaviours.Add(mb);
            if (!b_building && mb.gameObject.activeInHierarchy)
                Awake(mb);
        }

        internal static void Forget(Component c)
        {
            if (c is Collider col)
                list_colliders.Remove(col);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
                return;
            list_behaviours.Remove(mb);
            StopCoroutines(mb);
        }

        internal static void Activated(GameObject go)
        {
            if (b_building)
                return;
            foreach (MonoBehaviour mb in list_behaviours.ToArray())
            {
                if (!mb.b_awoken && mb.gameObject.activeInHierarchy)
                    Awake(mb);
            }
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (Coroutine co in list_coroutines.ToArray())
            {
                if (!co.mb_owner.gameObject.activeInHierarchy)
                    Stop(co);
            }
        }

        private static void Awake(MonoBehaviour mb)
        {
            mb.b_awoken = true;
            Send(mb, "Awake");
        }

        /// <summary>
        /// Calls a message method found by name on the class or its bases, public or not, as Unity does.
        /// </summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            string key = type.FullName + "." + message + "/" + args.Length;
            MethodInfo method;
            if (!dict_methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length)
                        {
                            method = m;
                            break;
                        }
                    }
                    if (method != null)
                        break;
                }
                dict_methods[key] = method;
            }
            if (method == null)
                return null;
            // An exception thrown by a message leaves Step at once and skips the rest of the frame
            // in this stub, unlike Unity, which logs the exception and goes on with the next
            // script.
            return method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // ------------------------------------------------ coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.mb_owner = owner;
            co.stack_routines.Push(routine);
            list_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in list_coroutines.ToArray())
            {
                if (co.mb_owner == owner)
                    Stop(co);
            }
        }

        private static void Stop(Coroutine co)
        {
            co.b_done = true;
            list_coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co)
        {
            object wait = co.obj_wait;
            if (wait is WaitForSeconds seconds)
                return Time.time >= co.f_resumeTime - 1e-4f;
            if (wait is Coroutine other)
                return other.b_done;
            if (wait is AsyncOperation op)
                return op.isDone;
            return true;
        }

        /// <summary>
        /// Runs the coroutine to its next yield; a nested IEnumerator runs first, and a finished coroutine
        /// lets the coroutines that wait on it go on at once.
        /// </summary>
        private static void Advance(Coroutine co)
        {
            co.i_frame = i_frame;
            while (co.stack_routines.Count > 0)
            {
                IEnumerator top = co.stack_routines.Peek();
                bool moved = top.MoveNext();
                if (co.b_done)
                    return;
                if (!moved)
                {
                    co.stack_routines.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack_routines.Push(nested);
                    continue;
                }
                if (yielded is Coroutine other && (other.b_done || (object)other == co))
                    continue;
                co.obj_wait = yielded;
                if (yielded is WaitForSeconds seconds)
                    co.f_resumeTime = Time.time + seconds.f_seconds;
                return;
            }
            Stop(co);
            foreach (Coroutine waiting in list_coroutines.ToArray())
            {
                if (!waiting.b_done && (object)waiting.obj_wait == co)
                    Advance(waiting);
            }
        }

        // ------------------------------------------------ physics

        internal static void Ignore(Collider a, Collider b, bool ignore)
        {
            long key = PairKey(a, b);
            if (ignore)
                set_ignored.Add(key);
            else
                set_ignored.Remove(key);
        }

        internal static bool Ignored(Collider a, Collider b)
        {
            return set_ignored.Contains(PairKey(a, b));
        }

        private static long PairKey(Collider a, Collider b)
        {
            int lo = Math.Min(a.i_id, b.i_id);
            int hi = Math.Max(a.i_id, b.i_id);
            return ((long)lo << 32) | (uint)hi;
        }

        internal static bool Solid(Collider c)
        {
            return Live(c) && !c.isTrigger && (!(c is CharacterController cc) || cc.detectCollisions);
        }

        private static bool Live(Collider c)
        {
            return !c.b_destroyed && c.enabled && c.gameObject.activeInHierarchy;
        }

        internal static List<Collider> Colliders()
        {
            return list_colliders;
        }

        /// <summary>
        /// Enter, Stay and Exit for each pair of live colliders, one a trigger, whose boxes overlap.
        /// </summary>
        private static void StepPhysics()
        {
            List<Collider> live = new List<Collider>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider c in list_colliders)
            {
                if (Live(c))
                {
                    live.Add(c);
                    boxes.Add(c.bounds);
                }
            }
            Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    // This stub compares only axis-aligned bounds and checks neither a Rigidbody
                    // nor the layer collision matrix, unlike Unity, which tests the real collider
                    // shapes, sends trigger events only when one of the pair has a Rigidbody, and
                    // skips layer pairs that are set not to collide.
                    if (!boxes[i].Intersects(boxes[j]) || (object)a.gameObject == b.gameObject || Ignored(a, b))
                        continue;
                    now[PairKey(a, b)] = new Collider[] { a, b };
                }
            }
            foreach (KeyValuePair<long, Collider[]> pair in dict_touching)
            {
                if (!now.ContainsKey(pair.Key))
                    Notify(pair.Value, "OnTriggerExit");
            }
            foreach (KeyValuePair<long, Collider[]> pair in now)
                Notify(pair.Value, dict_touching.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            dict_touching.Clear();
            foreach (KeyValuePair<long, Collider[]> pair in now)
                dict_touching[pair.Key] = pair.Value;
        }

        private static void Notify(Collider[] pair, string message)
        {
            Deliver(pair[0], pair[1], message);
            Deliver(pair[1], pair[0], message);
        }

        private static void Deliver(Collider receiver, Collider other, string message)
        {
            if (receiver.b_destroyed || !receiver.gameObject.activeInHierarchy)
                return;
            foreach (Component c in receiver.gameObject.list_components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.b_destroyed && receiver.gameObject.activeInHierarchy)
                    Send(mb, message, other);
            }
        }
    }

    /// <summary>
    /// This stub has no timeScale, so Time.time and deltaTime are simply what Step is given, unlike
    /// Unity, where timeScale scales both.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mb_owner;
        internal readonly Stack<IEnumerator> stack_routines = new Stack<IEnumerator>();
        internal object obj_wait;
        internal float f_resumeTime;
        internal bool b_done;
        internal int i_frame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float f_seconds;

        public WaitForSeconds(float seconds)
        {
            f_seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            EngineHost.RequestLoad(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return EngineHost.RequestLoad(sceneName);
        }
    }
}
