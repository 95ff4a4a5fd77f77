// Stand-in for the Unity engine's objects, scripts' messages, coroutines and scenes (UnityEngine and
// UnityEngine.SceneManagement): only the members that the scripts in src/ and the example host call,
// each with the engine's behaviour in its plainest form. Nothing is drawn. The host (example/) builds
// the scenes, steps the frames, sets the input and delivers the contacts through Host.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal virtual bool destroyed => false;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        // Copies the object with its children and components (fields as they are) into the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Activate(copy);
            return copy;
        }

        // An object goes at the end of the frame; a texture holds nothing to release here.
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) Host.destroying.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool inScene, isDestroyed;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool destroyed => isDestroyed;

        // A new object joins the active scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            inScene = true;
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b && inScene && !Host.loading && activeInHierarchy) Host.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Behaviour[] behaviours => components.OfType<Behaviour>().ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!inScene || Host.loading) return;
            if (!was && activeInHierarchy) Host.Activate(this);
            else if (was && !value) Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        // The first active object of the scene with this name, or with this path of names ("a/b").
        public static GameObject Find(string path) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.EndsWith(path));

        bool EndsWith(string path)
        {
            var t = transform;
            foreach (var part in path.Split('/').Reverse())
            {
                if (t == null || t.name != part) return false;
                t = t.parent;
            }
            return true;
        }

        // Calls the method on every script of the object that has it.
        public void SendMessage(string methodName)
        {
            foreach (var b in behaviours) Host.Send(b, methodName);
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) copy.components.Add(c.Clone(copy));
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool destroyed => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is Behaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs to the first yield at once.
        public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Coroutine { owner = this, routine = routine });
    }

    // World position is the parent's position plus the local one; rotation and scale are the object's own.
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        // Keeps the world position.
        public Transform parent
        {
            get => parentTransform;
            set { var p = position; Attach(value); position = p; }
        }

        internal void Attach(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    // The host's side of the engine: scenes, frames and contacts.
    public static class Host
    {
        public static readonly List<GameObject> objects = new();
        internal static readonly List<GameObject> destroying = new();
        internal static readonly List<Coroutine> coroutines = new();
        static readonly Dictionary<string, (int index, Action build)> scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static bool loading;
        internal static string nextScene;
        internal static SceneManagement.Scene activeScene;
        static int frameCount;

        internal class Coroutine
        {
            internal MonoBehaviour owner;
            internal IEnumerator routine;
            internal double until;
            internal int frame;
            internal bool endOfFrame;
        }

        // What the host does for the game is printed, one line each.
        public static void Print(string line) => Console.WriteLine(line);

        // Starts afresh, as a new run of the program does.
        public static void Reset()
        {
            foreach (var o in objects) o.isDestroyed = true;
            objects.Clear();
            coroutines.Clear();
            destroying.Clear();
            scenes.Clear();
            nextScene = null;
            Time.timeScale = 1;
            Time.now = 0;
            Input.mouseButton = false;
            Input.keys.Clear();
            Input.touches = new Touch[0];
            Application.quit = false;
            PlayerPrefs.Reload();
        }

        // The build method creates the scene's objects when the scene is loaded.
        public static void AddScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        // Keeps an object and its children out of the scene: only Instantiate brings them in.
        public static void Prefab(GameObject go)
        {
            foreach (var o in Subtree(go))
            {
                o.inScene = false;
                objects.Remove(o);
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Subtree(c.gameObject)));

        static IEnumerable<Behaviour> Behaviours() => objects.ToArray().SelectMany(o => o.behaviours);

        static bool Live(Behaviour b) => b.enabled && b.gameObject.inScene && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Send(Behaviour b, string message, object arg = null)
        {
            if (Live(b)) Invoke(b, message, arg);
        }

        static void Invoke(Behaviour b, string message, object arg = null)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Print("Exception: " + e.InnerException); }
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken && Live(b))
            {
                b.awoken = true;
                Invoke(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        // Awake (the first time) and OnEnable for the scripts of each active object of the hierarchy.
        internal static void Activate(GameObject go)
        {
            foreach (var o in Subtree(go).Where(o => o.activeInHierarchy).ToArray())
                foreach (var b in o.behaviours) Wake(b);
        }

        internal static void Step(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.frame = frameCount;
            c.until = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            coroutines.Add(c);
        }

        // Delivers a contact to both objects: OnTriggerEnter2D when either collider is a trigger, else
        // OnCollisionEnter2D. Only while both objects are active and their colliders enabled.
        public static bool Contact(GameObject a, GameObject b)
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null || !ca.enabled || !cb.enabled || !a.activeInHierarchy || !b.activeInHierarchy) return false;
            bool trigger = ca.isTrigger || cb.isTrigger;
            void Tell(GameObject to, GameObject other, Collider2D collider)
            {
                foreach (var s in to.behaviours)
                    Send(s, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? collider : new Collision2D { gameObject = other });
            }
            Tell(a, b, cb);
            Tell(b, a, ca);
            return true;
        }

        // One frame of 0.02 s: Start where due, FixedUpdate (while time runs), Update, coroutines,
        // LateUpdate, then the end of the frame.
        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.now += Time.deltaTime;
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in Behaviours())
                    if (b.awoken && !b.started && Live(b))
                    {
                        b.started = more = true;
                        Invoke(b, "Start");
                    }
            }
            if (Time.timeScale > 0) Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && !c.endOfFrame && c.frame < frameCount && c.until <= Time.now + 1e-6) Step(c);
            Broadcast("LateUpdate");
            foreach (var c in coroutines.Where(c => c.endOfFrame).ToArray()) Step(c);
            foreach (var go in destroying.ToArray())
            {
                go.transform.Attach(null);
                foreach (var o in Subtree(go)) Kill(o);
            }
            destroying.Clear();
            if (nextScene != null) Load();
            Input.EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours())
                if (b.started) Send(b, message);
        }

        static void Kill(GameObject o)
        {
            if (o.isDestroyed) return;
            foreach (var b in o.behaviours)
                if (b.awoken) Invoke(b, "OnDestroy");
            o.isDestroyed = true;
            objects.Remove(o);
            coroutines.RemoveAll(c => c.owner.gameObject == o);
        }

        // The old scene's objects go (OnDestroy), the new ones are built, then Awake and OnEnable for all.
        static void Load()
        {
            var (index, build) = scenes[nextScene];
            activeScene = new SceneManagement.Scene { name = nextScene, buildIndex = index };
            nextScene = null;
            foreach (var o in objects.ToArray()) Kill(o);
            coroutines.Clear();
            loading = true;
            build();
            loading = false;
            foreach (var root in objects.Where(o => o.transform.parent == null).ToArray()) Activate(root);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.activeScene;

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    // Imported by Share.cs only; nothing of it is used.
    static class Marker { }
}
