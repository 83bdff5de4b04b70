// Stand-in for the parts of the Unity engine that the game's scripts call: objects, components,
// behaviours, maths, time, input, prefs, audio and the application. Nothing is drawn or heard;
// the frames run in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Alive() => true;

        // A destroyed object compares equal to null and reads as false, as in Unity.
        public static implicit operator bool(Object obj) => !(obj is null) && obj.Alive();

        public static bool operator ==(Object a, Object b) => (a && b) ? ReferenceEquals(a, b) : (!a && !b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// This takes effect at once, whereas Unity destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.destroyed = true;
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.removed = true;
                component.gameObject.components.Remove(component);
            }
        }

        // Clones a prefab, its transform and behaviours with their fields, into the scene.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Child objects are not cloned here, whereas Unity copies the whole hierarchy under
            // the original.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.components.Clear();
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CloneFor(copy));
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public Transform transform;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            this.transform = this.AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal override bool Alive() => !this.destroyed;

        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => this.activeSelf = value;

        /// <summary>
        /// Awake waits for the next frame here, whereas Unity calls it at once when the object is
        /// active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => this.components.OfType<T>().ToArray();

        /// <summary>
        /// A message that nothing receives is silently ignored here, whereas Unity's default logs
        /// an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in this.components.ToArray())
            {
                Engine.Call(component, methodName);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool removed;
        internal int stage;

        public Transform transform => this.gameObject.transform;

        internal override bool Alive() => !this.removed && this.gameObject.Alive();

        internal Component CloneFor(GameObject owner)
        {
            Component clone = (Component)this.MemberwiseClone();
            clone.gameObject = owner;
            clone.stage = 0;
            return clone;
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time });

        public void CancelInvoke(string methodName) => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum Space { World, Self }

    // No hierarchy maths: a transform's world values are its local ones.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;
        public Transform parent;

        public Quaternion rotation { get => this.localRotation; set => this.localRotation = value; }

        public Vector3 eulerAngles => this.localRotation.eulerAngles;

        public void Rotate(Vector3 eulers) => this.Rotate(eulers.x, eulers.y, eulers.z, Space.Self);

        /// <summary>
        /// relativeTo is ignored here, whereas in Unity Space.World turns about the world axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) => this.localRotation = Quaternion.Euler(this.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", this.x, this.y, this.z);
    }

    // Kept as Euler angles in [0, 360): turns add up exactly about one axis and closely for small
    // turns about several.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };

        private static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        public static int Range(int min, int max) => source.Next(min, max);

        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at 1/60 s, whereas Unity's changes with each frame's real duration.
        /// </summary>
        public static float deltaTime => Engine.frame;
    }

    public static class Input
    {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// Any name gives 0 unless a drag has set it, whereas Unity throws for a name not defined
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        // The scene is swapped at the start of the next frame.
        public static void LoadLevelAsync(string levelName) => Engine.pending = levelName;

        /// <summary>
        /// Prints the address instead of opening it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    // A blank placeholder: the game's sounds are missing art.
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Console.WriteLine("audio: plays " + this.clip.name + (this.loop ? " (loop)" : string.Empty));

        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("audio: plays " + clip.name);

        public void Stop() => Console.WriteLine("audio: stops " + this.clip.name);
    }
}
