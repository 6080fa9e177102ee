// Stand-in of the game engine's core API (namespace UnityEngine): a plain replacement, not the
// engine. It holds only the types and members that src/ calls, plus the little that the host
// (example/) needs to drive them: Engine's frame loop, clicks, pause and quit. Nothing is drawn
// or played; objects live in memory and the host prints them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.SceneManagement { }
namespace UnityEngine.EventSystems { }

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // A destroyed object compares equal to null, as the scripts expect.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Copies the whole hierarchy to the root, active as the original's own flag says; public
        /// fields and click listeners that point inside the copy are pointed at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CopyTree(null, map);
            object Remap(object v)
            {
                if (v is Object o) { return map.TryGetValue(o, out Object c) ? c : o; }
                if (!(v is Array a)) { return v; }
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { n.SetValue(Remap(a.GetValue(i)), i); }
                return n;
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c) { ((Component)pair.Value).Rebind(c, Remap); }
            }
            if (Engine.loaded && copy.activeInHierarchy) { copy.AwakeTree(); }
            return copy;
        }

        /// <summary>Removes the object at the end of the frame; null does nothing.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) { Engine.doomed.Add(obj); }
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Unity runs Awake at once when a script is added to an active object; this stub runs
        /// none, so a script added after Engine.Load is never awoken and never gets Start or
        /// Update.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// This stub never calls OnEnable or OnDisable, which Unity calls when the active state
        /// changes.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value) { Engine.StopRoutines(r => r.owner.gameObject.IsIn(this)); }
            else if (Engine.loaded && activeInHierarchy) { AwakeTree(); }
        }

        /// <summary>
        /// With no receiver this stub does nothing, while Unity's default SendMessage logs an
        /// error.
        /// </summary>
        public void SendMessage(string methodName) => Send(methodName, new object[0]);
        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) { Engine.Call(b, methodName, args); }
        }

        /// <summary>An active object with that name, or whose path ends in that "a/b/c" path.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.EndsWith(parts, parts.Length - 1));
        }

        bool EndsWith(string[] parts, int i) => name == parts[i] && (i == 0 || (!(transform.parent is null) && transform.parent.gameObject.EndsWith(parts, i - 1)));

        internal bool IsIn(GameObject root) => ReferenceEquals(this, root) || (!(transform.parent is null) && transform.parent.gameObject.IsIn(root));

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { active = active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (var c in components)
            {
                // Scripts start fresh (field initialisers); engine components keep their state.
                var n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : (Component)c.Copy();
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var child in transform.children.ToList()) { child.gameObject.CopyTree(copy.transform, map); }
            return copy;
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy) { return; }
            Engine.AwakeAll(this);
            foreach (var child in transform.children.ToList()) { child.gameObject.AwakeTree(); }
        }

        internal void Kill()
        {
            foreach (var child in transform.children.ToList()) { child.gameObject.Kill(); }
            destroyed = transform.destroyed = true;
            foreach (var c in components) { c.destroyed = true; }
            transform.SetParent(null);
            Engine.objects.Remove(this);
            Engine.StopRoutines(r => ReferenceEquals(r.owner.gameObject, this));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Rebind(Component original, Func<object, object> remap) { }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void Rebind(Component original, Func<object, object> remap)
        {
            // Only public fields are copied. Unity's Instantiate copies serialized fields,
            // including private ones marked SerializeField, and skips public fields whose type it
            // cannot serialize.
            foreach (var f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) { f.SetValue(this, remap(f.GetValue(original))); }
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(r => ReferenceEquals(r.body, routine));
        public void StopAllCoroutines() => Engine.StopRoutines(r => ReferenceEquals(r.owner, this));
        public void Invoke(string methodName, float time) => Engine.invokes.Add((Time.timeSinceLevelLoad + time, this, methodName));
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    /// <summary>
    /// The frame loop. One frame is one 0.02 s step: Start for new scripts, FixedUpdate, coroutines
    /// waiting on WaitForFixedUpdate, Update, coroutines waiting on null or a due WaitForSeconds,
    /// due Invoke calls, OnGUI, then what was destroyed goes. OnApplicationPause(true) and
    /// OnApplicationQuit reach the scripts in reverse creation order (the last made first, as in
    /// a teardown); every other call goes in creation order.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float due;
            public bool done;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool loaded;
        internal static float time;
        static int frame = -1;

        public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent is null).ToList();

        /// <summary>Empties the scene and the clock, for a new load.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear();
            loaded = false; time = 0; frame = -1;
        }

        /// <summary>The built scene is loaded: Awake for every active script, in creation order.</summary>
        public static void Load()
        {
            loaded = true;
            foreach (var g in objects.ToList()) { if (g.activeInHierarchy) { AwakeAll(g); } }
        }

        public static void Frame()
        {
            frame++;
            time = frame * 0.02f;
            foreach (var b in Live()) { Begin(b); }
            foreach (var b in Live()) { if (Alive(b)) { Begin(b); Call(b, "FixedUpdate"); } }
            Resume(r => r.wait is WaitForFixedUpdate);
            foreach (var b in Live()) { if (Alive(b)) { Begin(b); Call(b, "Update"); } }
            Resume(r => r.wait is WaitForSeconds ? r.due <= time + 0.0001f : r.wait == null && r.frame < frame);
            foreach (var i in invokes.Where(i => i.due <= time + 0.0001f).ToList())
            {
                invokes.Remove(i);
                if (i.target) { Call(i.target, i.method); }
            }
            foreach (var b in Live()) { if (Alive(b)) { Call(b, "OnGUI"); } }
            Flush();
        }

        /// <summary>
        /// A player's tap, taken in the Update phase as the engine's input is: new scripts have had
        /// their Start; the Button's listeners are called, then what they destroyed goes.
        /// </summary>
        public static void Click(UnityEngine.UI.Button button)
        {
            foreach (var b in Live()) { Begin(b); }
            foreach (var (target, method) in button.listeners.ToList()) { if (target) { Call(target, method); } }
            Flush();
        }

        public static void Pause(bool paused) => Send("OnApplicationPause", paused, new object[] { paused });
        public static void Quit() => Send("OnApplicationQuit", true, new object[0]);

        static void Send(string method, bool reverse, object[] args)
        {
            var live = Live();
            if (reverse) { live.Reverse(); }
            foreach (var b in live) { if (Alive(b)) { Call(b, method, args); } }
            Flush();
        }

        static List<MonoBehaviour> Live() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Alive).ToList();

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void Begin(MonoBehaviour b)
        {
            if (!b.started) { b.started = true; Call(b, "Start"); }
        }

        internal static void AwakeAll(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            }
        }

        /// <summary>Calls the named method, private or public, when the object's type has it.</summary>
        internal static void Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                r.done = true;
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) { r.due = time + w.seconds; }
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var r in routines.Where(ready).ToList()) { if (!r.done) { Step(r); } }
        }

        internal static void StopRoutines(Func<Routine, bool> which)
        {
            foreach (var r in routines.Where(which).ToList()) { r.done = true; routines.Remove(r); }
        }

        static void Flush()
        {
            foreach (var o in doomed.ToList())
            {
                if (o is GameObject g) { g.Kill(); }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
            doomed.Clear();
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Unity's Quaternion holds x, y, z and w; this stub only keeps the Euler angles it was made
    /// from.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            // Unity also reads "#RGB", "#RGBA" and color names such as "red"; this stub accepts
            // only seven or nine characters.
            if ((htmlString.Length != 7 && htmlString.Length != 9) || htmlString[0] != '#'
                || !uint.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, null, out uint v)) { return false; }
            if (htmlString.Length == 7) { v = v << 8 | 0xFF; }
            color = new Color((v >> 24) / 255f, (v >> 16 & 255) / 255f, (v >> 8 & 255) / 255f, (v & 255) / 255f);
            return true;
        }
    }

    public static class Mathf
    {
        public static float Log(float f) => MathF.Log(f);
        public static float Exp(float power) => MathF.Exp(power);
    }

    public static class Time
    {
        /// <summary>Simulated seconds: 0.02 for each frame run since the load.</summary>
        public static float timeSinceLevelLoad => Engine.time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Prints the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Keys kept in PlayerPrefs.json in the working directory, read and written on each call.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        static Dictionary<string, string> Read() => File.Exists(FileName)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllText(FileName, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        /// <summary>
        /// This stub parses whatever string is stored, so a key written with SetString can read
        /// back as a number; Unity returns the default when the key holds another type.
        /// </summary>
        public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => float.TryParse(GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
        public static void SetFloat(string key, float value) => SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public AudioClip clip;
        /// <summary>The last clip played, for the host to see; nothing is heard.</summary>
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastPlayed = clip;
    }

    public class Material
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Here an unknown parameter reads false and SetBool accepts any name; Unity warns that the
        /// parameter does not exist.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        internal override void Rebind(Component original, Func<object, object> remap) => bools = new Dictionary<string, bool>(bools);
    }

    public class Canvas : Behaviour { }
}
