// Plain stand-in for the Unity engine (UnityEngine), written for this project: the player loop
// (lifecycle messages in Unity's order, coroutines, fixed steps), Time, Application, Debug,
// SystemInfo and PlayerPrefs (kept in one file under Application.persistentDataPath).
// EngineLoop is the one entry that is not Unity's: the host uses it to load the scene it builds,
// to advance the loop by a number of seconds at a fixed frame rate, and to quit.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> liveBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        static double fixedAccumulator;
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        // Starts a new scene: the old one is destroyed, time starts again, PlayerPrefs are read from
        // Application.persistentDataPath; objects made until EndScene get no lifecycle messages.
        public static void BeginScene()
        {
            loading = true;
            foreach (var go in sceneObjects.ToArray()) go.DestroyObject();
            sceneObjects.Clear();
            liveBehaviours.Clear();
            coroutines.Clear();
            // Unity keeps Time.time, frameCount and timeScale across scene loads; here each new
            // scene restarts time and frame count at zero and timeScale at 1.
            Time.Reset();
            fixedAccumulator = 0;
            PlayerPrefs.Load();
        }

        // The scene is loaded: Awake and OnEnable for everything active, then Start, as Unity does.
        public static void EndScene()
        {
            loading = false;
            foreach (var go in sceneObjects.ToArray())
                if (go.transform.parent is null && go.Live) Activate(go);
            RunStarts();
        }

        // A template outside the scene (a prefab): nothing runs on it; its clones run.
        public static void MakePrefab(GameObject go) { go.template = true; }

        public static void Advance(float seconds)
        {
            int frames = (int)System.Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Quit()
        {
            // Only OnApplicationQuit is sent here; Unity goes on to send OnDisable and OnDestroy
            // to the objects as it shuts down.
            foreach (var mb in liveBehaviours.ToArray()) Call(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        static void Frame()
        {
            // Every frame here lasts exactly FrameTime; Unity measures deltaTime from real elapsed
            // time, so there it varies from frame to frame.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTimeD += FrameTime;
            Time.timeD += Time.deltaTime;
            Time.frameCount++;
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in liveBehaviours.ToArray()) if (mb.enabledState && mb.started) Call(mb, "FixedUpdate", null);
                Time.deltaTime = frameDelta;
            }
            foreach (var mb in liveBehaviours.ToArray()) if (mb.enabledState && mb.started) Call(mb, "Update", null);
            RunCoroutines();
            foreach (var mb in liveBehaviours.ToArray()) if (mb.enabledState && mb.started) Call(mb, "LateUpdate", null);
            // PlayerPrefs are written to disk after every frame that changed them; Unity writes
            // them only on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.Save();
        }

        static void RunStarts()
        {
            foreach (var mb in liveBehaviours.ToArray())
                if (mb.enabledState && !mb.started) { mb.started = true; Call(mb, "Start", null); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.Live) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (var child in go.transform.children.ToArray())
                if (go.Live && child.gameObject.Live) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.enabledState && mb.gameObject.Live) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.enabledState = true;
            liveBehaviours.Add(mb);
            Call(mb, "OnEnable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Shutdown(mb, true);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        // OnDisable; a deactivated object (not a disabled component) also loses its coroutines.
        internal static void Shutdown(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.enabledState)
            {
                mb.enabledState = false;
                liveBehaviours.Remove(mb);
                Call(mb, "OnDisable", null);
            }
            if (stopCoroutines) StopCoroutines(mb, null);
        }

        internal static MethodInfo FindMethod(System.Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        // Calls a message by name, as Unity does; exceptions are logged and the loop goes on.
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && Ready(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.timeD >= c.resumeAt - 1e-6;
                case WaitForSecondsRealtime _: return Time.unscaledTimeD >= c.resumeAt - 1e-6;
                case Coroutine other: return other.done;
                default: return Time.frameCount >= c.resumeFrame;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) c.resumeAt = Time.timeD + w.seconds;
                else if (y is WaitForSecondsRealtime r) c.resumeAt = Time.unscaledTimeD + r.seconds;
                return;
            }
        }
    }

    public static class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float unscaledTime => (float)unscaledTimeD;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = unscaledTimeD = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Unity's property is read-only and points to a per-platform user folder; here it is
        /// settable and defaults to a save folder under the current directory.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "save");
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
        public static void LogException(System.Exception exception) => System.Console.WriteLine("Exception: " + exception);
    }

    public static class SystemInfo
    {
        // Derived from this machine and user, as the device's own identifier would be.
        public static string deviceUniqueIdentifier =>
            System.Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
                System.Text.Encoding.UTF8.GetBytes(System.Environment.MachineName + "/" + System.Environment.UserName))).ToLowerInvariant();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool dirty;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // One line a key: type, key and value separated by tabs, with \\, \t and \n escaped.
        internal static void Load()
        {
            values.Clear();
            dirty = false;
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), v = Unescape(parts[2]);
                var inv = System.Globalization.CultureInfo.InvariantCulture;
                values[key] = parts[0] == "i" ? int.Parse(v, inv) : (object)v;
            }
        }

        public static void Save()
        {
            if (!dirty) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            File.WriteAllLines(FilePath, values.Select(kv =>
                (kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" + Escape(System.Convert.ToString(kv.Value, inv))));
            dirty = false;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; sb.Append(s[i] == 'n' ? '\n' : s[i] == 't' ? '\t' : s[i]); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) { values[key] = value; dirty = true; }
        public static void SetString(string key, string value) { values[key] = value; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }
}
