// Stand-in for the Unity engine's services and components (time, input, cameras and picking, 2D bodies
// and colliders, sound, animation, PlayerPrefs, the application, the screen, textures and the Android
// bridge): the members that the scripts and the example call, in their plainest form. 2D physics is
// not simulated; what the host does for the game (logs, sounds, vibration, URLs, quitting, Android
// activities) is printed, one line each.
using System;
using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)now;
        public const float fixedDeltaTime = 0.02f;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { Escape, UpArrow, LeftArrow, RightArrow, W }

    // The host sets what holds for the frames to come; a button or key is down in the frame it goes
    // down and up in the frame it comes up.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseButton;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> keys = new();
        static readonly HashSet<KeyCode> lastKeys = new();
        static bool lastMouseButton;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseButton && !lastMouseButton;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseButton && lastMouseButton;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);

        internal static void EndFrame()
        {
            lastMouseButton = mouseButton;
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    // A screen point names the world point (x, y); the view is orthographicSize high around the camera.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = new Vector3(position.x, position.y, transform.position.z) };

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / (2 * halfWidth) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * halfWidth, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    // A 3D box, size wide and high around its object's position; only these are picked.
    public class BoxCollider : Behaviour
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest active object with an enabled 3D collider under the ray's point.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var box = Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BoxCollider>())
                .Where(b => b != null && b.enabled
                    && MathF.Abs(ray.origin.x - b.transform.position.x) <= b.size.x / 2
                    && MathF.Abs(ray.origin.y - b.transform.position.y) <= b.size.y / 2)
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            hitInfo = new RaycastHit { transform = box?.transform };
            return box != null;
        }
    }

    // Keeps what the scripts set; AddForce adds the force times the fixed step to the velocity.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
    }

    public class PhysicsMaterial2D : Object
    {
        public PhysicsMaterial2D(string name) => this.name = name;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class CircleCollider2D : Collider2D { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class AudioSource : Behaviour
    {
        public void Play() => Host.Print("sound: " + name);
    }

    public class AnimationState
    {
        public float speed = 1, time, length;
    }

    // Clips by name with a length, given by the host; a clip plays at its state's speed to its end.
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> clips = new();
        AnimationState playing;

        public void AddClip(string name, float length) => clips[name] = new AnimationState { length = length };
        public AnimationState this[string name] => clips[name];
        public bool isPlaying => playing != null;

        public bool Play(string animation)
        {
            playing = clips[animation];
            playing.time = 0;
            return true;
        }

        public void Stop() => playing = null;

        void Update()
        {
            if (playing != null && (playing.time += Time.deltaTime * playing.speed) >= playing.length) playing = null;
        }
    }

    // Int and string values, kept in a small file in Application.persistentDataPath, read at start and
    // written at each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new();
                if (File.Exists(file))
                    foreach (var p in File.ReadAllLines(file).Select(l => l.Split('\t')))
                        values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[2];
                return values;
            }
        }

        internal static void Reload() => values = null;

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        // Every saved key with its value, in key order, for the host to show.
        public static IEnumerable<string> All() => Values.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Key + " = " + kv.Value);

        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print("log: " + message);
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, Android }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");

        // Set by the host; WindowsEditor by default.
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        public static bool isEditor => platform is RuntimePlatform.WindowsEditor or RuntimePlatform.OSXEditor or RuntimePlatform.LinuxEditor;

        // Set by Quit: the host ends its run.
        public static bool quit;

        // A folder under the user's home unless the host sets another.
        public static string persistentDataPath
        {
            get => dataPath;
            set { dataPath = value; PlayerPrefs.Reload(); }
        }

        public static void OpenURL(string url) => Host.Print("open url: " + url);

        public static void Quit()
        {
            quit = true;
            Host.Print("quit");
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Host.Print("vibrate");
    }

    public class GUITexture : Behaviour { }

    public enum TextureFormat { RGB24 }

    // RGB pixels; the screen that ReadPixels reads is blank (black).
    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels);

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    // Stands for the device's Java objects: each records what was built, and starting an activity
    // prints what it was given.
    public class AndroidJavaObject
    {
        readonly string description;
        readonly List<string> calls = new();

        public AndroidJavaObject(string className, params object[] args) =>
            description = args.Length == 0 ? className : className + "(" + string.Join(", ", args) + ")";

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity") Host.Print("android: startActivity " + args[0]);
            else calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return Make<T>(description + "." + calls[^1]);
        }

        public T CallStatic<T>(string methodName, params object[] args) => Make<T>(description + "." + methodName + "(" + string.Join(", ", args) + ")");

        public T GetStatic<T>(string fieldName) => Make<T>(description + "." + fieldName);

        static T Make<T>(string text) => (T)(typeof(T) == typeof(string) ? text : (object)new AndroidJavaObject(text));

        public override string ToString() => calls.Count == 0 ? description : description + " {" + string.Join("; ", calls) + "}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
