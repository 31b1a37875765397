// Stand-in for Unity (not Unity itself): input, application, logging, camera, textures and JSON of
// UnityEngine. There is no renderer: images and textures only hold their values. The host sets the
// input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum KeyCode { None, Return, Escape, Alpha1, Alpha2, Alpha3, Equals, Minus }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public enum TextureWrapMode { Repeat, Clamp }

    /// <summary>
    /// The host sets the state; GetKeyDown and GetMouseButtonDown hold for the one frame in which the
    /// key or button went down. A key press lasts that one frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsQueued = new HashSet<int>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<int> buttonsDown = new HashSet<int>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Reads the keys pressed this frame, as there is no held-key state; Unity's GetKey stays
        /// true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        /// <summary>
        /// An unknown axis gives 0 here, while Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        public static void SetMousePosition(float x, float y) => mousePosition = new Vector3(x, y, 0);
        public static void PressKey(KeyCode key) => keysQueued.Add(key);
        public static void SetAxis(string axisName, float v) => axes[axisName] = v;

        public static void SetMouseButton(int button, bool down)
        {
            if (down && buttonsHeld.Add(button)) buttonsQueued.Add(button);
            if (!down) buttonsHeld.Remove(button);
        }

        public static void Reset()
        {
            keysQueued.Clear();
            buttonsQueued.Clear();
            buttonsHeld.Clear();
            axes.Clear();
            mousePosition = default;
        }

        internal static void BeginFrame()
        {
            keysDown = new HashSet<KeyCode>(keysQueued);
            buttonsDown = new HashSet<int>(buttonsQueued);
            keysQueued.Clear();
            buttonsQueued.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 second; Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, where Unity reports the real window.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity-standin", "saves");

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isQuitting { get; private set; }

        /// <summary>A folder of this machine; it is made when first asked for, as Unity does.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>
        /// Only sets the flag; Unity closes the player.
        /// </summary>
        public static void Quit() => isQuitting = true;

        /// <summary>Not Unity's: lets a host start a new run after Quit.</summary>
        public static void Restart() => isQuitting = false;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace?.Split('\n').FirstOrDefault()}");
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first Camera of any tag or state, while Unity wants an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.FindAll<Camera>().FirstOrDefault();

        /// <summary>Orthographic: position + (screen - screen centre) * (2 * size / screen height).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 offset = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, 0);
            return transform.position + offset * unitsPerPixel;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode;
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;

        /// <summary>Unity uploads the pixels to the GPU here; there is none.</summary>
        public void Apply() { }
    }

    /// <summary>Fields only, as Unity's; a null string is written as "". Handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new EmptyForNull() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => RemoveProperties(info) }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        static void RemoveProperties(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            foreach (JsonPropertyInfo property in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList())
            {
                info.Properties.Remove(property);
            }
        }

        class EmptyForNull : JsonConverter<string>
        {
            public override bool HandleNull => true;
            public override string Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) => reader.GetString() ?? "";
            public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options) => writer.WriteStringValue(value ?? "");
        }
    }
}
