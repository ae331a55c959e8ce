// Stand-in for the Unity engine (UnityEngine), which no registry serves: the object tree, components,
// Instantiate and Destroy, the frame loop with Awake/Start/Update, Invoke and coroutines, and the
// small services the game's scripts call. Engine is the hook through which the console host plays
// the engine's part: it builds scenes, runs frames and reads what the game prints.
using System.Collections;
using System.Net;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original);
        public static void Destroy(Object obj, float t = 0f) => Engine.DestroyAt(obj, Time.time + t);
        public static void DontDestroyOnLoad(Object target) => Engine.Keep(target);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? Engine.InScene(this) : transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { go = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { go = this };
            Engine.FillSerialized(c);
            components.Add(c);
            // During a scene build, Awake waits until the whole scene is built, whereas Unity
            // calls Awake inside AddComponent on an active object.
            if (!Engine.Loading && activeInHierarchy && c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
                if (includeInactive || child.gameObject.active) Collect(child.gameObject, found, includeInactive);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Positions are plain offsets added up the parent chain. Parent rotation and scale, which
        /// Unity applies, do not exist here.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent == null) Engine.roots.Remove(go); else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) Engine.roots.Add(go); else parent.children.Add(this);
            if (worldPositionStays) position = world;
            if (go.activeInHierarchy) Engine.AwakeTree(go);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float until;
        internal int frame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(p => p.owner == (object)this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            if (Engine.Step(c)) Engine.coroutines.Add(c);
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due, repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> kept = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static List<Action> later = new List<Action>();
        static int pendingLevel = -1;
        internal static int frameCount;

        /// <summary>Builds a scene's objects when a level loads (the host's scene files).</summary>
        public static Action<int> SceneBuilder;
        /// <summary>Everything the game logs and the stand-ins send out goes here.</summary>
        public static Action<string> Output = Console.WriteLine;
        public static bool Loading { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void Print(string line) => Output(line);

        /// <summary>Runs an action on the next frame: how the stand-ins answer asynchronously.</summary>
        public static void Later(Action action) => later.Add(action);

        /// <summary>Takes a built object out of the scene: a prefab asset.</summary>
        public static GameObject Asset(GameObject go)
        {
            roots.Remove(go);
            return go;
        }

        /// <summary>The scene's top objects, those kept across loads first.</summary>
        public static IEnumerable<GameObject> Roots => kept.Where(g => g).Concat(roots.Where(g => !kept.Contains(g))).ToList();

        internal static bool InScene(GameObject go) => roots.Contains(go) || kept.Contains(go);

        public static void Reset()
        {
            foreach (GameObject go in Roots) Kill(go);
            roots.Clear(); kept.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); later.Clear();
            pendingLevel = -1; frameCount = 0; Time.time = 0; QuitRequested = false;
            PhotonNetwork.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
            GooglePlayGames.PlayGamesPlatform.RefuseSignIn = false;
            Purchasing.UnityPurchasing.TestPurchasesPaid = false;
        }

        public static void LoadLevel(int level) => pendingLevel = level;

        static void DoLoad()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject go in roots.ToList()) if (!kept.Contains(go)) Kill(go);
            Application.loadedLevel = level;
            Loading = true;
            try { SceneBuilder(level); } finally { Loading = false; }
            foreach (GameObject go in Roots) AwakeTree(go);
        }

        public static void Frame(float dt)
        {
            frameCount++;
            Time.time += dt;
            var now = later;
            later = new List<Action>();
            var live = Behaviours().ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started && b.gameObject.activeInHierarchy)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in live) if (b && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (Action a in now) Guard(a);
            foreach (Pending p in invokes.Where(p => p.due <= Time.time).ToList())
            {
                if (p.repeat >= 0) p.due += p.repeat; else invokes.Remove(p);
                if (p.owner) Call(p.owner, p.method); else invokes.Remove(p);
            }
            // A coroutine stops only when its owner is destroyed and keeps running while its
            // GameObject is inactive, unlike Unity, which stops it on deactivation.
            foreach (Coroutine c in coroutines.ToList())
                if (!c.owner) coroutines.Remove(c);
                else if (c.frame < frameCount && Time.time >= c.until && !Engine.Step(c)) coroutines.Remove(c);
            foreach (var d in doomed.Where(d => d.due <= Time.time).ToList()) { doomed.Remove(d); Kill(d.obj); }
            if (pendingLevel >= 0) DoLoad();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject root in Roots)
                foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
                    if (b.enabled) yield return b;
        }

        internal static bool Step(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) return false;
            c.frame = frameCount;
            // Only WaitForSeconds is honoured. Any other yielded value, a nested Coroutine
            // included, waits one frame, while Unity waits for a nested coroutine to finish.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Print("[exception] " + (e is TargetInvocationException t ? t.InnerException : e)); }
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                // Only parameterless methods are found, and a Start returning IEnumerator is
                // called but its enumerator is dropped, so its body never runs; Unity would run it
                // as a coroutine. No message besides Awake, Start, Update and invoked methods is
                // ever sent, so OnEnable, OnDisable and OnDestroy never run.
                if (m != null) { Guard(() => m.Invoke(b, null)); return; }
            }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            if (Loading || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) if (b) Awake(b);
        }

        internal static void Keep(Object target)
        {
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parent != null) t = t.parent;
            if (!kept.Contains(t.gameObject)) kept.Add(t.gameObject);
        }

        internal static void DestroyAt(Object obj, float due)
        {
            if (obj) doomed.Add((obj, due));
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (Component comp in go.components) comp.destroyed = true;
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            kept.Remove(go);
        }

        /// <summary>Unity's serializer leaves no public string, array or list null.</summary>
        internal static void FillSerialized(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, string.Empty);
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static T Copy<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            // Every instance field below MonoBehaviour is copied, private and non-serialized ones
            // too, whereas Unity's Instantiate copies only serialized fields.
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(pair.Value, Map(f.GetValue(from), map));
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            if (parent != null) { roots.Remove(go); go.transform.SetParent(parent, false); }
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                clone.go = go;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>References into the copied tree point at the copy; arrays, lists and listeners follow.</summary>
        internal static object Map(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array a)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Map(a.GetValue(i), map), i);
                return r;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in l) r.Add(Map(x, map));
                return r;
            }
            if (value is Events.UnityEventBase e) return e.CopyWith(map);
            if (value is Delegate d && d.Target != null)
            {
                object target = d.Target;
                if (!map.TryGetValue(target, out object newTarget))
                {
                    if (target is Object) return d;
                    newTarget = memberwiseClone.Invoke(target, null);
                    foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        f.SetValue(newTarget, Map(f.GetValue(target), map));
                }
                return Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Texture2D : Object
    {
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { }
        /// <summary>
        /// LoadImage keeps the bytes without decoding them and always returns true, and EncodeToPNG
        /// hands those bytes back. Unity decodes PNG or JPG, returns false for bad data and encodes
        /// the pixels. Width and height are ignored here.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = (byte[])bytes.Clone(); return true; }
        public byte[] EncodeToPNG() => (byte[])data.Clone();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called, and no sound is made. In Unity it turns false
        /// when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogError(object message) => Engine.Print("[error] " + message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>
        /// NextDouble never reaches 1, while Unity's Random.value can be exactly 1.
        /// </summary>
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public enum SystemLanguage { English, Russian }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static int targetFrameRate;
        public static string version = "1.0";
        public static string bundleIdentifier = "com.example.game";
        /// <summary>
        /// platform is always Android, and version and bundleIdentifier are fixed strings rather
        /// than the build's settings.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>From the OS locale: LANG=ru_RU.UTF-8 gives Russian.</summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru", StringComparison.OrdinalIgnoreCase) ? SystemLanguage.Russian : SystemLanguage.English;

        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        public static void OpenURL(string url) => Engine.Print("[url] open " + url);

        public static void Quit()
        {
            // This only prints and sets QuitRequested, and the frames go on, while Unity's Quit
            // ends the player.
            Engine.Print("[app] quit");
            Engine.QuitRequested = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET, made when created; http_proxy / HTTP_PROXY point it elsewhere.</summary>
    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
            var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy) : null };
            using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            try
            {
                // The constructor blocks for up to 10 seconds until the reply arrives, so text and
                // error are set before it returns. Unity's WWW works in the background and is read
                // after isDone.
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    /// <summary>The save: key/value strings in one JSON file in GAME_SAVE_DIR (default ./save).</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save", "prefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key) => Read().TryGetValue(key, out string v) ? v : string.Empty;

        public static void SetString(string key, string value)
        {
            // Every call reads or writes the whole file, so each value is on disk at once. Unity
            // keeps prefs in memory and writes them on Save or on quit.
            var all = Read();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    /// <summary>Public and [SerializeField] fields, as Unity's JsonUtility writes them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)));

        public static string ToJson(object obj)
        {
            var json = new JsonObject();
            // Each value is written by System.Text.Json, so a byte array becomes a base64 string,
            // where Unity's JsonUtility writes an array of numbers.
            foreach (FieldInfo f in Fields(obj.GetType())) json[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType, options);
            return json.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            var obj = Activator.CreateInstance<T>();
            JsonObject node = JsonNode.Parse(json).AsObject();
            foreach (FieldInfo f in Fields(typeof(T)))
                if (node.TryGetPropertyValue(f.Name, out JsonNode v)) f.SetValue(obj, v?.Deserialize(f.FieldType, options));
            return obj;
        }
    }

    public static class Social
    {
        /// <summary>
        /// Active is null until assigned, so localUser throws until then, whereas Unity supplies a
        /// default platform.
        /// </summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    // Imported by DayAward.cs; nothing of it is called.
    internal class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase CopyWith(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in calls) copy.calls.Add((Delegate)Engine.Map(d, map));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction a in calls.ToList()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToList()) a(arg0); }
    }
}
