// Stand-in for Unity's plain state holders: Animator, ParticleSystem, renderers, Material, Mesh,
// Sprite, Camera, AudioClip and AudioSource (which records each sound it starts), PlayerPrefs,
// JsonUtility, the Android player's Java bridge and the editor attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public sealed class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        [NonSerialized] public List<int> triggers = new List<int>();
        [NonSerialized] public Dictionary<int, float> floats = new Dictionary<int, float>();
        [NonSerialized] public Dictionary<int, bool> bools = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            int hash = 23;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }
        /// <summary>
        /// Every call is appended and kept, whereas Unity holds one flag per trigger until a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(int id) { triggers.Add(id); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(int id)
        {
            bool v;
            return bools.TryGetValue(id, out v) && v;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public MainModule mainModule = new MainModule();
        public int playCount;

        public MainModule main { get { return mainModule; } }
        /// <summary>
        /// Only counts calls; no particles are emitted, unlike Unity.
        /// </summary>
        public void Play() { playCount++; }

        [Serializable]
        public class MainModule
        {
            public Color startColor = Color.white;
            public float startLifetimeMultiplier = 1;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
        }
    }

    public class Mesh : Object
    {
        public Mesh(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        // The first use gives the renderer its own copy, as Unity does.
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = false;
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        public int clears;
        public void Clear() { clears++; }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found and ignores the MainCamera tag that Unity requires.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying;
        public bool isPaused;

        static void Record(AudioClip clip, string how, float volume)
        {
            Engine.Sounds.Add((clip == null ? "(no clip)" : clip.name) + " " + how + " " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
        public void Play()
        {
            isPlaying = true;
            isPaused = false;
            if (clip != null)
            {
                Record(clip, "play", volume);
            }
        }
        public void Pause()
        {
            isPaused = isPlaying;
            isPlaying = false;
        }
        public void UnPause()
        {
            if (isPaused)
            {
                isPaused = false;
                isPlaying = true;
            }
        }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Record(clip, "2D", volume * volumeScale); }
        /// <summary>
        /// Only records the sound, whereas Unity creates a temporary object with a source at the
        /// position.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Record(clip, "at " + position, volume); }
    }

    // Kept in a file in Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    try
                    {
                        if (File.Exists(FilePath))
                        {
                            values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
                        }
                    }
                    catch (JsonException)
                    {
                        Debug.LogWarning("PlayerPrefs file unreadable; starting empty");
                    }
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static int GetInt(string key, int defaultValue)
        {
            string v;
            int i;
            return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v;
            float f;
            return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        /// <summary>
        /// Values set without calling Save are lost when the program ends, whereas Unity also
        /// writes them on quit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    // Public fields of serializable classes.
    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Public properties are written too and private [SerializeField] fields are not, the
        /// reverse of Unity's JsonUtility in both cases.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    // The Android player's Java bridge: each call is logged and object results are new objects.
    public class AndroidJavaObject
    {
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Debug.Log("Android: new " + className + "(" + Join(args) + ")");
        }

        // An object handed back by a call: named after the call that gave it.
        AndroidJavaObject(string className, bool result) { this.className = className; }

        protected static string Join(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args)
            {
                parts.Add(a is AndroidJavaObject ? ((AndroidJavaObject)a).className : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
            }
            return string.Join(", ", parts);
        }

        public void Call(string method, params object[] args)
        {
            Debug.Log("Android: " + className + "." + method + "(" + Join(args) + ")");
        }

        public T Call<T>(string method, params object[] args)
        {
            Call(method, args);
            return Result<T>(method);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            Debug.Log("Android: " + className + "." + method + "(" + Join(args) + ")");
            return Result<T>(method);
        }

        public T GetStatic<T>(string field)
        {
            Debug.Log("Android: " + className + "." + field);
            return Result<T>(field);
        }

        static T Result<T>(string name)
        {
            // A string result is the called method or field name, and other value types come back
            // as their default, whereas Unity returns what the Java side gives.
            if (typeof(T) == typeof(string))
            {
                return (T)(object)name;
            }
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(name, true);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string name) { }
    }
}
