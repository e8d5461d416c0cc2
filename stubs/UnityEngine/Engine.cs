// Stand-in for the Unity engine (not Unity's code): time, input, logging, saved preferences, resources, and the
// components that the game reads and writes. Nothing is drawn or played: what would be shown is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so AddComponent adds nothing because of this attribute, unlike
        /// Unity, which also adds the required component.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    public static class Time
    {
        private static double now;
        private static double real;

        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        public static float realtimeSinceStartup { get { return (float)real; } }

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            now += deltaTime;
            real += frameTime;
        }

        internal static void Reset()
        {
            now = 0;
            real = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        internal static bool pressed;
        private static bool wasPressed;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            // The button number is ignored and every button reads the one pressed flag, unlike
            // Unity, which tracks each mouse button separately.
            return pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed && !wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !pressed && wasPressed;
        }

        internal static void EndFrame()
        {
            wasPressed = pressed;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Host.Print("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Host.Print("Error: " + message);
        }
    }

    // Saved preferences: kept in memory, written by Save to the file at Path and read back at the next launch.
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;
        private static string path;

        public static string Path
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = path != null && File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void SetFloat(string key, float value)
        {
            // Stored with a fraction so that GetInt does not read it back as an int.
            Values[key] = JsonDocument.Parse(((double)value).ToString("0.0###########", System.Globalization.CultureInfo.InvariantCulture)).RootElement.Clone();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, JsonElement>();
        }

        public static void Save()
        {
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }

    // Resources: prefabs registered by the host, ScriptableObjects read from Resources/<path>.json beside the
    // program, and a blank placeholder for art that the project does not ship.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Registered.TryGetValue(path, out var found) ? found : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            var found = Load(path);
            if (found is T t)
            {
                return t;
            }
            if (found is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)))
            {
                return go.GetComponent<T>();
            }
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (!File.Exists(file))
                {
                    return null;
                }
                var asset = (T)JsonSerializer.Deserialize(File.ReadAllText(file), typeof(T), new JsonSerializerOptions { IncludeFields = true });
                asset.name = path;
                return asset;
            }
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip) || typeof(T) == typeof(Texture))
            {
                var blank = (T)Activator.CreateInstance(typeof(T));
                blank.name = path;
                return blank;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out var v) ? v : 0f;
        }
    }

    public static class Shader
    {
        private static readonly List<string> Ids = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!Ids.Contains(name))
            {
                Ids.Add(name);
            }
            return Ids.IndexOf(name);
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    // A curve through its keys, straight between them and flat outside them.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Takes the first enabled camera on an active object, unlike Unity, which looks for
            // the camera tagged MainCamera.
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); }
        }

        // One screen point is one world unit.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        private Material instance;

        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                }
                return instance;
            }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>
        /// Boxes are compared unrotated, unlike Unity, which turns each box with its transform's
        /// rotation.
        /// </summary>
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = transform.position;
            Vector2 b = other.transform.position;
            var sa = transform.lossyScale;
            var sb = other.transform.lossyScale;
            float ax = a.x + offset.x * sa.x, ay = a.y + offset.y * sa.y;
            float bx = b.x + other.offset.x * sb.x, by = b.y + other.offset.y * sb.y;
            return Mathf.Abs(ax - bx) * 2 < Mathf.Abs(size.x * sa.x) + Mathf.Abs(other.size.x * sb.x)
                && Mathf.Abs(ay - by) * 2 < Mathf.Abs(size.y * sa.y) + Mathf.Abs(other.size.y * sb.y);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        // No particles are simulated here, so there are none to clear.
        public void Clear()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Host.Print("Sound: " + clip.name);
        }
    }

    public class GUIStyle
    {
    }

    // Prints a label when its text at that place changes.
    public static class GUI
    {
        private static readonly Dictionary<Rect, string> Shown = new Dictionary<Rect, string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (Shown.TryGetValue(position, out var old) && old == text)
            {
                return;
            }
            Shown[position] = text;
            Host.Print("Label: " + text);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        // There is no internet here.
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            Host.Print("OpenURL: " + url);
        }
    }
}
