// Stand-in for the Unity engine: the player loop (frames, messages, invokes, coroutines, physics
// steps, contacts), time, input and scene loading. The host program drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// Seconds per frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float until;
            public int afterFrame;
        }

        static readonly List<Action> tickers = new List<Action>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        /// <summary>
        /// Runs once per frame after every behaviour's Update (tweens, UI updates).
        /// </summary>
        public static void AddTicker(Action tick)
        {
            tickers.Add(tick);
        }

        /// <summary>
        /// One frame: physics step, Start, Update, invokes and coroutines, tickers, delayed
        /// destroys, then a pending scene load.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            Time.deltaTime = FrameTime;
            // Each body just moves by its velocity once per frame. Unity steps physics at its own
            // fixed timestep and adds gravity, drag and collisions.
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * FrameTime;
            }
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
                live.Add(b);
            }
            // Only Start and Update are sent in this loop; Unity also sends FixedUpdate and
            // LateUpdate, which no behaviour gets here.
            foreach (MonoBehaviour b in live)
            {
                if (b && b.enabled && b.started && b.gameObject.activeInHierarchy)
                {
                    Send(b, "Update");
                }
            }
            RunInvocations();
            RunRoutines();
            foreach (Action tick in tickers.ToArray())
            {
                Guard(tick);
            }
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
            {
                if (d.Value <= Time.time + 1e-4f)
                {
                    doomed.Remove(d);
                    Object.Destroy(d.Key);
                }
            }
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        /// <summary>
        /// Delivers OnCollisionEnter to every behaviour of both objects, each told of the other's
        /// collider; false, and nothing delivered, where either is inactive or has no enabled
        /// collider.
        /// </summary>
        public static bool DeliverCollision(GameObject a, GameObject b)
        {
            return Deliver(a, b, "OnCollisionEnter", true);
        }

        /// <summary>
        /// Delivers OnTriggerEnter to both objects as DeliverCollision does.
        /// </summary>
        public static bool DeliverTrigger(GameObject a, GameObject b)
        {
            return Deliver(a, b, "OnTriggerEnter", false);
        }

        static bool Deliver(GameObject a, GameObject b, string message, bool collision)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (!a.activeInHierarchy || !b.activeInHierarchy || ca == null || cb == null || !ca.enabled || !cb.enabled)
            {
                return false;
            }
            // The contact point is the midpoint of the two object positions, not a physical
            // contact point as Unity reports.
            Vector3 point = (a.transform.position + b.transform.position) * 0.5f;
            Component[] onA = a.components.ToArray(), onB = b.components.ToArray();
            object forA = collision ? new Collision(cb, point) : cb;
            object forB = collision ? new Collision(ca, point) : ca;
            foreach (Component c in onA)
            {
                Send(c, message, forA);
            }
            foreach (Component c in onB)
            {
                Send(c, message, forB);
            }
            return true;
        }

        /// <summary>
        /// Calls a message method of a behaviour, found by name as Unity finds it; an exception
        /// is logged and the loop goes on.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour))
            {
                return;
            }
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m != null)
            {
                Guard(() => m.Invoke(target, args));
            }
        }

        static MethodInfo Find(Type type, string message, int argCount)
        {
            string key = type.FullName + "." + message + argCount;
            if (!messages.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == argCount)
                        {
                            found = m;
                        }
                    }
                }
                messages[key] = found;
            }
            return found;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static void DestroyLater(Object obj, float when)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        static void RunInvocations()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!inv.owner)
                {
                    invocations.Remove(inv);
                    continue;
                }
                if (inv.due > Time.time + 1e-4f)
                {
                    continue;
                }
                if (inv.rate > 0f)
                {
                    inv.due += inv.rate;
                }
                else
                {
                    invocations.Remove(inv);
                }
                MethodInfo m = Find(inv.owner.GetType(), inv.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                }
                else
                {
                    Guard(() => m.Invoke(inv.owner, null));
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (Time.frameCount > r.afterFrame && Time.time + 1e-4f >= r.until)
                {
                    Step(r);
                }
            }
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its time, and a
        /// nested IEnumerator runs first.
        /// </summary>
        static void Step(Routine r)
        {
            r.afterFrame = Time.frameCount;
            r.until = 0f;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                if (top.Current is WaitForSeconds wait)
                {
                    r.until = Time.time + wait.seconds;
                }
                // Any other yielded value, including the Coroutine that StartCoroutine returns,
                // waits one frame here. Unity waits for that coroutine to finish.
                return;
            }
            routines.Remove(r);
        }

        /// <summary>
        /// Drops every invoke, coroutine and delayed destroy of objects that a scene load removed.
        /// </summary>
        internal static void Forget()
        {
            invocations.RemoveAll(i => !i.owner);
            routines.RemoveAll(r => !r.owner);
            doomed.RemoveAll(d => !d.Key);
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = PlayerLoop.FrameTime;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members take the values 0 to 4, unlike Unity's KeyCode numbers (A is 97 there), so
        /// casts to or from int differ.
        /// </summary>
        A,
        G,
        K,
        P,
        S
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>
    /// Mouse and keys of the current frame, set by the host before it runs the frame.
    /// </summary>
    public static class Input
    {
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only the left button (0) is tracked, so buttons 1 and 2 always read false here. Unity
        /// reports those buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>
        /// No touch screen here: an empty touch, as no finger is down.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return new Touch { phase = TouchPhase.Canceled };
        }

        public static void SetMouse(bool pressed, Vector3 position)
        {
            held = pressed;
            mousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            keys.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builds = new List<KeyValuePair<string, Action>>();
        static int pending = -1;

        /// <summary>
        /// Registers the next build index with its name and the builder that fills it.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            builds.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= builds.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = builds.FindIndex(b => b.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            pending = index;
        }

        /// <summary>
        /// At the end of the frame: destroys all but DontDestroyOnLoad objects and builds the scene.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            int index = pending;
            pending = -1;
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (go && go.transform.parent == null && !go.keepOnLoad)
                {
                    Object.Destroy(go);
                }
            }
            PlayerLoop.Forget();
            builds[index].Value();
        }
    }
}
