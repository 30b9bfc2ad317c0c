// A stand-in for the parts of Unity's engine (UnityEngine) that the game's scripts call. It is not
// Unity: there is no physics, rendering or sound. Objects, components and messages run through
// Host.Frame, which plays the part of Unity's player loop, and Host.Scenes, which stands for the
// scenes of the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        // Rotates about z, then x, then y, as Unity's Euler angles do.
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v) * 2;
            return v + t * q.w + Cross(u, t);
        }

        static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color(1, 1, 1, 1);

        public float this[int index]
        {
            get => index switch { 0 => r, 1 => g, 2 => b, 3 => a, _ => throw new IndexOutOfRangeException() };
            set
            {
                switch (index)
                {
                    case 0: r = value; break;
                    case 1: g = value; break;
                    case 2: b = value; break;
                    case 3: a = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
        public static float value => (float)generator.NextDouble();
    }

    public class Object
    {
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at once here, removing the object and its children before the call returns;
        /// Unity's Destroy waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject gameObject = (GameObject)obj;
            gameObject.destroyed = true;
            Host.objects.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (Component c in gameObject.components) c.destroyed = true;
            foreach (Transform child in gameObject.transform.children.ToArray()) Destroy(child.gameObject);
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        /// <summary>
        /// This stub copies only a GameObject original, unlike Unity, which also clones from a
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Copy(original as GameObject);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            Transform from = (original as GameObject).transform;
            GameObject copy = Copy(original as GameObject);
            if (worldPositionStays)
            {
                copy.transform.position = from.position;
                copy.transform.rotation = from.rotation;
            }
            copy.transform.SetParent(parent, worldPositionStays);
            return copy as T;
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            // Components are copied field by field, so a copied script still refers to the
            // original's objects; Unity redirects references inside the copied hierarchy to the
            // copies.
            foreach (Component c in original.components.ToArray()) copy.Add(c.Clone());
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Transform child in original.transform.children.ToArray())
            {
                Copy(child.gameObject).transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable message is sent here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            foreach (RequireComponent required in component.GetType().GetCustomAttributes<RequireComponent>())
            {
                if (!components.Any(required.requiredComponent.IsInstanceOfType)) Add((Component)Activator.CreateInstance(required.requiredComponent));
            }
            component.gameObject = this;
            if (component is UI.Graphic && !(transform is RectTransform)) transform = transform.ToRect();
            components.Add(component);
            // Awake runs here even on an inactive object, while Unity waits until the object
            // becomes active.
            Host.Send(component, "Awake", null);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag no object carries just gives an empty array here; Unity throws for a tag that is
        /// not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        // Messages reach only live, active objects; the host delivers physics triggers this way.
        public void SendMessage(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy) return;
            // A name no component has is silently skipped here, while Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (Component c in components.ToArray()) Host.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            Component copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component { }

    public class Collider : Component { }

    public class Camera : Component { }

    public class Rigidbody : Component
    {
        internal const float fixedStep = 0.02f;
        public Vector3 velocity;

        // A force on a mass of 1 over one fixed step.
        public void AddForce(Vector3 force) => velocity = velocity + force * fixedStep;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Light : Component
    {
        public Color color = Color.white;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        internal void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            if (!worldPositionStays) return;
            position = oldPosition;
            rotation = oldRotation;
        }

        internal RectTransform ToRect()
        {
            RectTransform rect = new RectTransform { gameObject = gameObject, localPosition = localPosition, localRotation = localRotation, parentTransform = parentTransform };
            if (parentTransform is object) parentTransform.children[parentTransform.children.IndexOf(this)] = rect;
            rect.children.AddRange(children);
            foreach (Transform child in children) child.parentTransform = rect;
            return rect;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // Rotates about the transform's own axes.
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        public Vector3 TransformPoint(Vector3 position) => this.position + rotation * position;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = value;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Always succeeds and ignores the camera, pivot and rotation, giving the screen point
            // minus the rect's position; Unity projects the point through the camera onto the
            // rect's plane.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Host.Frame sets it to a fixed 0.02 s times timeScale; in Unity deltaTime is the real
        /// frame time.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // What a device would report; the host sets it.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed numbers here; Unity reports the actual screen size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        // The OS this runs on; the host may set it.
        public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; }
        // False once the run has quit; the host may start it again.
        public static bool isPlaying = true;
        internal static int levelToLoad = -1;

        public static void LoadLevel(int index) => levelToLoad = index;

        public static void Quit()
        {
            PlayerPrefs.Save();
            isPlaying = false;
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    // Kept in a file in the working folder, read back on first use.
    public static class PlayerPrefs
    {
        const string fileName = "PlayerPrefs.txt";
        static Dictionary<string, int> saved;

        /// <summary>
        /// Only int values are kept, in a tab-separated file; Unity's PlayerPrefs also holds floats
        /// and strings.
        /// </summary>
        static Dictionary<string, int> keys => saved ??= File.Exists(fileName)
            ? File.ReadAllLines(fileName).Select(line => line.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static int GetInt(string key) => keys.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => keys[key] = value;
        public static void DeleteKey(string key) => keys.Remove(key);
        public static void DeleteAll() => keys.Clear();
        public static void Save() => File.WriteAllLines(fileName, keys.Select(k => k.Key + "\t" + k.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredComponent;
        public RequireComponent(Type requiredComponent) { this.requiredComponent = requiredComponent; }
    }

    // The host's side, not a Unity API: the scenes of the build by index, and one frame of the player loop.
    public static class Host
    {
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Component owner, IEnumerator routine, float due)> routines = new List<(Component, IEnumerator, float)>();

        // 0.02 s of game time, scaled by Time.timeScale.
        public static void Frame()
        {
            if (!Application.isPlaying) return;
            Time.deltaTime = Rigidbody.fixedStep * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (Component c in Live())
            {
                if (c.started) continue;
                c.started = true;
                Send(c, "Start", null);
            }
            if (Time.deltaTime > 0)
            {
                foreach (Component c in Live()) Send(c, "FixedUpdate", null);
                foreach (Rigidbody body in Live().OfType<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            }
            foreach (Component c in Live()) Send(c, "Update", null);
            foreach (Component c in Live()) Send(c, "LateUpdate", null);
            foreach (var r in routines.ToArray())
            {
                if (Time.time < r.due) continue;
                routines.Remove(r);
                if (!r.owner.destroyed && r.owner.gameObject.activeInHierarchy) Run(r.owner, r.routine);
            }

            if (Application.levelToLoad < 0) return;
            Application.loadedLevel = Application.levelToLoad;
            Application.levelToLoad = -1;
            foreach (GameObject o in objects.ToArray()) if (!o.keep && !o.destroyed) Object.Destroy(o);
            if (Scenes.TryGetValue(Application.loadedLevel, out Action build)) build();
        }

        static IEnumerable<Component> Live() => objects.ToArray().SelectMany(o => o.components.ToArray())
            .Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

        // Calls a method of that name, public or private; one that returns IEnumerator runs as a coroutine.
        internal static void Send(Component c, string name, object value)
        {
            MethodInfo method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method is null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            if (method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) Run(c, routine);
        }

        static void Run(Component owner, IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            routines.Add((owner, routine, Time.time + wait));
        }
    }
}
