// Stand-in for the Unity engine: the frame loop, scenes, time, input and the host's calls. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What the host uses: register scenes, boot one, run frames; the running scene's objects.
    public static class Engine
    {
        /// <summary>
        /// Keeps the running scene as shared static state: objects, pending coroutines and delayed
        /// destroys, all cleared by Load before the scene factory runs. Time counts up per frame,
        /// and coroutines and destroys compare against it with a 1e-6 tolerance.
        /// </summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static int scene;
        static int? nextScene;
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static int frame;
        static double time;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double resumeAt;
        }

        // Starts as a fresh program would: time and input reset, then scene n.
        public static void Boot(int n)
        {
            Time.timeScale = 1;
            quit = false;
            time = 0;
            Input.Clear(true);
            Load(n);
        }

        static void Load(int n)
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            Physics2D.Reset();
            nextScene = null;
            scene = n;
            scenes[n]();
            Console.WriteLine("Loaded scene " + n);
        }

        internal static void LoadAtEndOfFrame(int n)
        {
            nextScene = n;
        }

        // One frame: Start, FixedUpdate and a physics step (unless time is stopped), Update, coroutines,
        // then destroyed objects, a scene change and the frame's key presses go.
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            // Only Start, FixedUpdate and Update are called here; unlike Unity, Awake, OnEnable
            // and LateUpdate never run.
            Each("Start", behaviour => !behaviour.started && (behaviour.started = true));
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate", behaviour => true);
                Guard(() => Physics2D.Step(Time.deltaTime));
            }
            Each("Update", behaviour => true);
            foreach (Routine routine in coroutines.ToArray())
            {
                if (coroutines.Contains(routine) && routine.frame < frame && time >= routine.resumeAt - 1e-6)
                {
                    coroutines.Remove(routine);
                    Guard(() => Resume(routine));
                }
            }
            foreach ((Object obj, double at) in doomed.Where(d => time >= d.at - 1e-6).ToList())
            {
                doomed.Remove((obj, at));
                Remove(obj);
            }
            if (nextScene is int n)
            {
                Load(n);
            }
            Input.Clear(false);
        }

        static void Each(string method, Func<MonoBehaviour, bool> when)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
                {
                    if (obj.activeInHierarchy && behaviour.enabled && when(behaviour))
                    {
                        Invoke(behaviour, method, null);
                    }
                }
            }
        }

        internal static void Send(GameObject target, string method, object argument)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                Invoke(behaviour, method, argument);
            }
        }

        // Messages are found by name, private ones too; an error is logged and the frame goes on.
        static void Invoke(MonoBehaviour behaviour, string method, object argument)
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && !behaviour.gameObject.destroyed)
            {
                Guard(() => info.Invoke(behaviour, info.GetParameters().Length == 0 ? null : new[] { argument }));
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + (e.InnerException ?? e).Message);
            }
        }

        // A coroutine runs at once to its first yield and resumes no earlier than the next frame.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
        }

        static void Resume(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.frame = frame;
                routine.resumeAt = time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
                coroutines.Add(routine);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            doomed.Add((obj, time + t));
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component part)
            {
                part.gameObject.components.Remove(part);
                return;
            }
            objects.Remove(obj as GameObject);
            coroutines.RemoveAll(routine => routine.owner.gameObject == obj);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame lasts a fixed 0.02 seconds scaled by timeScale, with one FixedUpdate. In
        /// Unity, frame time varies and FixedUpdate runs once for each fixed step that fits.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    // Keys by Unity's names; the host presses and releases them, and a press or release holds for one frame.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly string[] jump = { "space", "w", "up" };

        public static void SetKey(string name, bool pressed)
        {
            if (pressed ? held.Add(name) : held.Remove(name))
            {
                (pressed ? down : up).Add(name);
            }
        }

        internal static void Clear(bool all)
        {
            down.Clear();
            up.Clear();
            if (all)
            {
                held.Clear();
            }
        }

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse " + button);
        /// <summary>
        /// Buttons other than Jump read false here, and any axis but Horizontal reads the vertical
        /// keys, where Unity throws for names not set up in its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => buttonName == "Jump" && jump.Any(held.Contains);
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && jump.Any(down.Contains);
        public static bool GetButtonUp(string buttonName) => buttonName == "Jump" && jump.Any(up.Contains);

        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? Axis("d", "right") - Axis("a", "left") : Axis("w", "up") - Axis("s", "down");
        }

        static float Axis(string key, string arrow) => held.Contains(key) || held.Contains(arrow) ? 1 : 0;

        static string Name(KeyCode key)
        {
            return key == KeyCode.LeftControl ? "left ctrl" : key == KeyCode.LeftShift ? "left shift" : key.ToString().ToLower();
        }
    }

    public enum KeyCode
    {
        Escape,
        LeftShift,
        LeftControl
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;

        public static void LoadLevel(int index)
        {
            Engine.LoadAtEndOfFrame(index);
        }

        public static void Quit()
        {
            Engine.quit = true;
            Console.WriteLine("Application.Quit called");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
