// Stand-in of Unity's runtime services: Time, Input, Application, Screen, PlayerPrefs, Camera, colliders and Physics.Raycast.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        /// <summary>
        /// Here deltaTime is a fixed step of one thirtieth of a second that can be assigned, while
        /// Unity's read-only deltaTime measures the real length of each frame.
        /// </summary>
        public static float deltaTime = 1f / 30f;
        public static int frameCount { get; private set; }
        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
        }
        internal static void Reset() { time = 0; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 pointer;
        static bool held, down, up;
        static Touch? touch;

        public static Vector3 mousePosition { get { return pointer; } }
        /// <summary>
        /// The mouse-button queries report only button 0, which follows the single simulated
        /// pointer, so other buttons always read false, unlike Unity, which reports each real
        /// button.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        public static Touch[] touches { get { return touch.HasValue ? new[] { touch.Value } : new Touch[0]; } }

        internal static void SetPointer(Vector3 position, TouchPhase phase)
        {
            pointer = position;
            if (phase == TouchPhase.Began) { held = true; down = true; }
            if (phase == TouchPhase.Ended) { held = false; up = true; }
            touch = new Touch { fingerId = 0, position = position, phase = phase };
        }
        internal static void EndFrame()
        {
            down = false; up = false;
            if (touch.HasValue)
            {
                Touch t = touch.Value;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) touch = null;
                else { t.phase = TouchPhase.Stationary; touch = t; }
            }
        }
        internal static void Reset() { pointer = Vector3.zero; held = down = up = false; touch = null; }
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Spanish = 34, Unknown = 43 }

    public static class Application
    {
        static string persistentPath;
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(p))
                        p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "UnityPlayer");
                    Directory.CreateDirectory(p);
                    persistentPath = p.TrimEnd('/');
                }
                return persistentPath;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>The language of the machine's UI culture, as a device reports its own; a language not listed reads Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es" ? SystemLanguage.Spanish : SystemLanguage.Unknown; }
        }

        public static NetworkReachability internetReachability
        {
            // Reachability here depends only on whether an environment variable is set, not on any
            // connection, while Unity asks the device for its network state.
            get { return string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("UNITY_HOSTS")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// OpenURL only records and logs the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Quit only sets a flag and logs, while a Unity player shuts down.
        /// </summary>
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        internal static void Reset() { lastOpenedURL = null; quitRequested = false; persistentPath = null; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// The screen size is a fixed, writable pair of fields, while Unity's width and height are
        /// read-only and follow the real window.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>PlayerPrefs kept in a file (one "key\ttype\tvalue" a line) under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string v = string.Join("\t", p.Skip(2)).Replace("\\n", "\n");
                        values[p[0]] = p[1] == "i" ? (object)int.Parse(v) : p[1] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        /// <summary>
        /// Each SetInt rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void Save()
        {
            var lines = Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" +
                (kv.Value is float f ? f.ToString(System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString().Replace("\n", "\\n")));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class Camera : Behaviour
    {
        internal static Camera mainCamera;

        /// <summary>The camera tagged MainCamera; a hidden default one when the host built none.</summary>
        public static Camera main
        {
            get
            {
                var tagged = Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                if (tagged != null) return tagged;
                if (mainCamera == null)
                {
                    var go = new GameObject("Main Camera") { tag = "MainCamera" };
                    go.sceneName = Engine.DontDestroyScene;
                    mainCamera = go.AddComponent<Camera>();
                }
                return mainCamera;
            }
        }
        /// <summary>
        /// The point comes back unchanged, while Unity projects it through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        /// <summary>
        /// The ray always starts far back on z and points along +z, whatever the camera's position
        /// or projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, -10000f), Vector3.forward); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        /// <summary>Enabled, with the point inside its bounds in x/y: what a ray or a finger along z reaches.</summary>
        internal bool HoldsXY(Vector3 point)
        {
            Bounds b = bounds;
            return enabled && point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // These bounds scale the box but ignore rotation, while Unity's bounds enclose the
                // rotated box.
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Hits the nearest enabled collider of an active object whose bounds the ray crosses in x/y.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        /// <summary>
        /// Only the x/y of the ray's origin is tested, and direction and maxDistance are ignored,
        /// while Unity traces along the ray up to that distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            Collider best = null;
            float bestZ = float.PositiveInfinity;
            foreach (var go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.OfType<Collider>())
                {
                    if (!c.HoldsXY(ray.origin)) continue;
                    Bounds b = c.bounds;
                    if (b.min.z < bestZ) { bestZ = b.min.z; best = c; }
                }
            }
            if (best == null) return false;
            hit = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, bestZ) };
            return true;
        }
    }
}
