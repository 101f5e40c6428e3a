// Stand-in for the Unity engine: the host's side of it, for example/ and tests/. It runs frames, holds the
// input, sets inspector fields and hears LoadScene and Quit, as the editor and player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// The loaded scene, which the host builds, and whether Application.Quit was called.
        /// </summary>
        public static int scene;
        public static bool quit;
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static int frame;
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool invoke, done;
            public int frame;
            public float at;
        }

        /// <summary>
        /// Runs one frame: Awake, OnEnable and Start for new behaviours, Update, due Invokes and coroutines,
        /// then bodies and agents move.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            frame++;
            foreach (var behaviour in Live<MonoBehaviour>())
                if (!behaviour.awoken && behaviour.live)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                    if (behaviour.enabled)
                        Send(behaviour, "OnEnable");
                }
            foreach (var behaviour in Live<MonoBehaviour>())
                if (!behaviour.started && behaviour.enabled && behaviour.live)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            foreach (var behaviour in Live<MonoBehaviour>())
                if (behaviour.started && behaviour.enabled && behaviour.live)
                    Send(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (!routine.done && frame >= routine.frame && Time.time >= routine.at)
                    Step(routine);
            foreach (var body in Live<Rigidbody>())
                if (!body.isKinematic)
                    body.transform.position += body.velocity * Time.deltaTime;
            foreach (var agent in Live<AI.NavMeshAgent>())
                agent.Walk();
            down.Clear();
            up.Clear();
        }

        public static void Axis(string name, float value)
        {
            axes[name] = value;
        }

        /// <summary>
        /// A press or release is seen for the one frame after it. Mouse0 is mouse button 0.
        /// </summary>
        public static void Press(KeyCode key)
        {
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            up.Add(key);
        }

        public static void Mouse(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>
        /// A template object ("prefab"): the frame loop and the physics skip it, Instantiate copies it.
        /// </summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        /// <summary>
        /// The inspector's part: sets a serialized field by name, private ones included.
        /// </summary>
        public static T Set<T>(this T target, string field, object value) where T : class
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetField(field, Members);
                if (found != null)
                {
                    found.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Empties the world and the input, and starts time again, for a new run.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            Input.mousePosition = Vector3.zero;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            scene = 0;
            quit = false;
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.live).SelectMany(o => o.components).OfType<T>().ToList();
        }

        /// <summary>
        /// Calls a message such as Start or OnTriggerEnter by name, private or inherited.
        /// </summary>
        internal static object Send(MonoBehaviour target, string method, object argument = null)
        {
            for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var found = type.GetMethod(method, Members);
                if (found != null)
                    return found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : new[] { argument }, null);
            }
            return null;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body, bool invoke)
        {
            var routine = new Routine { owner = owner, body = body, invoke = invoke };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Stop(Predicate<Routine> match)
        {
            foreach (var routine in routines.FindAll(match))
                routine.done = true;
            routines.RemoveAll(match);
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits in scaled time.
        /// </summary>
        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.frame = frame + 1;
                routine.at = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            }
            else
                Stop(r => r == routine);
        }
    }
}
