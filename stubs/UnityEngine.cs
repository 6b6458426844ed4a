// Stand-in for the Unity engine (UnityEngine): a plain replacement, written from the scripts'
// calls, with only the members that src/ and the example use. It renders, animates and
// simulates nothing; the frame loop that drives the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>A destroyed object's scripts get no more Update; Engine.Reset destroys a whole scene.</summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                Engine.Objects.Remove(gameObject);
                foreach (var component in gameObject.components) component.destroyed = true;
            }
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed, bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : false;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value) => active = value;

        /// <summary>Adds the component and, for a script, calls its Awake.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour script) Engine.Send(script, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        /// <summary>Calls methodName on every script of this object that has it, the value converted
        /// to the method's parameter type; tells whether any had it.</summary>
        public bool SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var script in GetComponents<MonoBehaviour>())
                received |= value == null ? Engine.Send(script, methodName) : Engine.Send(script, methodName, value);
            return received;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }

    public class Collider : Component { }

    /// <summary>Keeps the parameters it is given, so that they can be shown; plays nothing.</summary>
    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
    }

    public class ScriptableObject : Object { }

    public class Texture2D : Object { }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0f, 1f, 0f);
        public static Color black => new Color(0f, 0f, 0f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random(1);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var p = new Vector3(Next(), Next(), Next());
                    if (p.x * p.x + p.y * p.y + p.z * p.z <= 1f) return p;
                }
            }
        }

        static float Next() => (float)(generator.NextDouble() * 2 - 1);
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>Evaluate interpolates linearly between the keys and holds the end values outside them.</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public static class Time
    {
        /// <summary>Every frame lasts the same, so every run is the same.</summary>
        public static float deltaTime => 0.02f;
        public static float time => Engine.frames * deltaTime;
    }

    public enum KeyCode { None, Escape }

    /// <summary>A click or key given for a frame is down in that frame only.</summary>
    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode keyDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;

        /// <summary>Ends the run: the example stops reading commands.</summary>
        public static void Quit() => isPlaying = false;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in: the scripts only name the namespace.
    public static class SceneManager { }
}
