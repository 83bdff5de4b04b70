// Stand-in for the Unity player's loop, and the host's side of it that example/ and tests/ use:
// scenes registered and loaded by name, frames of 1/60 s on simulated time, drags sent to objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1f / 60f;
        public static double time;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static string pending;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
        }

        public static IEnumerable<GameObject> Objects => objects.ToArray();

        public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

        // Ends the current scene's objects and builds the named one; its Awake and Start wait for
        // the next frame, so the builder's fields are set before them.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Object.Destroy(obj);
            }
            timers.Clear();
            pending = null;
            Console.WriteLine("scene: " + sceneName);
            scenes[sceneName]();
        }

        // A new object is put in the scene; a prefab is held aside until Instantiate clones it.
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

        public static void Play(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frame); i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            if (pending != null)
            {
                LoadScene(pending);
            }
            time += frame;
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => b.stage == 0).ToList())
            {
                Enter(behaviour, 1, "Awake");
            }
            foreach (MonoBehaviour behaviour in live.Where(b => b.stage == 1).ToList())
            {
                Enter(behaviour, 2, "Start");
            }
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour && behaviour.stage == 2)
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Timer timer in timers.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
            {
                timers.Remove(timer);
                if (!timer.owner)
                {
                    continue;
                }
                if (timer.routine != null)
                {
                    Step(timer.owner, timer.routine);
                }
                else
                {
                    Call(timer.owner, timer.method);
                }
            }
        }

        public static void Drag(GameObject target, float mouseX, float mouseY)
        {
            Input.axes["Mouse X"] = mouseX;
            Input.axes["Mouse Y"] = mouseY;
            target.SendMessage("OnMouseDrag");
            Input.axes.Clear();
        }

        private static void Enter(MonoBehaviour behaviour, int stage, string method)
        {
            if (behaviour)
            {
                behaviour.stage = stage;
                Call(behaviour, method);
            }
        }

        // Runs a coroutine up to its next yield; WaitForSeconds resumes it after that time, any
        // other yield on the next frame.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = routine.Current is WaitForSeconds seconds ? seconds.seconds : 0f;
                timers.Add(new Timer { owner = owner, routine = routine, due = time + wait });
            }
        }

        // Lifecycle methods and messages are found by name, private ones and inherited ones too.
        internal static void Call(object target, string method)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(target, null);
                    return;
                }
            }
        }
    }
}
