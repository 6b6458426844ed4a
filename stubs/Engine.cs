// Stand-in for the Unity engine's frame loop: Awake, Start, Update, coroutines, triggers and
// input, with a fixed frame time. It is not part of the engine's API; the example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>Every object of the scene, in the order they were made.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static int frames;

        /// <summary>Destroys the objects of the last scene and starts the clock, the cursor and the run anew.</summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects.ToArray()) Object.Destroy(gameObject);
            routines.Clear();
            frames = 0;
            Application.isPlaying = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>One frame: Start where due, Update on every script of an active object, then
        /// the coroutines whose wait is over.</summary>
        public static void Frame(bool click = false, KeyCode key = KeyCode.None)
        {
            Input.mouseDown = click;
            Input.keyDown = key;
            frames++;
            var scripts = Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (var script in scripts)
                if (script != null) Send(script, "Update");
            foreach (var routine in routines.ToList())
                if (routine.owner == null) routines.Remove(routine);
                else if (routine.resumeAt <= Time.time + 0.0001f) Step(routine);
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
        }

        /// <summary>Runs frames for that many seconds.</summary>
        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && Application.isPlaying; i--) Frame();
        }

        /// <summary>Entering or leaving a trigger: both objects' scripts hear of the other's Collider.</summary>
        public static void Trigger(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            foreach (var script in a.GetComponents<MonoBehaviour>()) Send(script, message, b.GetComponent<Collider>());
            foreach (var script in b.GetComponents<MonoBehaviour>()) Send(script, message, a.GetComponent<Collider>());
        }

        /// <summary>Runs the body at once up to its first yield.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        // `yield return null` resumes the next frame, WaitForSeconds(s) the first frame by which s
        // seconds have passed.
        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                routines.Remove(routine);
            else
                routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
        }

        /// <summary>Calls a script's method of that name, of any access, if it has one.</summary>
        internal static bool Send(MonoBehaviour script, string method, params object[] args)
        {
            var target = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (target == null) return false;
            var parameters = target.GetParameters();
            if (parameters.Length != args.Length) throw new ArgumentException($"{method} takes {parameters.Length} argument(s)");
            var values = parameters.Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            target.Invoke(script, BindingFlags.DoNotWrapExceptions, null, values, null);
            return true;
        }
    }
}
