// Stand-in for UnityEngine's player services: Application, Screen, Time, Input (fed by the host),
// Debug, Physics.Raycast over box colliders, SystemInfo, Resources, WWW over local files, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static string dataPath { get; internal set; } = "";
        public static string persistentDataPath { get; internal set; } = "";
        /// <summary>
        /// The platform is fixed at WindowsPlayer in this stub, while Unity reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate;
        public static bool runInBackground;
        public static string loadedLevelName => Engine.LoadedLevel;
        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(string name) => Engine.LoadLevel(name, false);
        public static void LoadLevelAdditive(string name) => Engine.LoadLevel(name, true);
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static bool showCursor = true;
        public static Resolution currentResolution { get; private set; }

        internal static void Reset(int w, int h)
        {
            width = w; height = h; fullScreen = false; showCursor = true;
            currentResolution = new Resolution { width = w, height = h, refreshRate = 60 };
        }

        /// <summary>
        /// In this stub, width and height change at once and currentResolution is left alone, while
        /// Unity applies a resolution change only at the end of the current frame.
        /// </summary>
        public static void SetResolution(int w, int h, bool full)
        {
            width = w; height = h; fullScreen = full;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static float realtimeSinceStartup { get; private set; }
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; realtimeSinceStartup = 0; }
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale; time += deltaTime; realtimeSinceStartup += dt;
        }
    }

    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow, A, D, S, W }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly Queue<Action> queued = new Queue<Action>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool up;
        internal static bool anyKey;
        internal static string typed = "";
        public static Vector3 mousePosition { get; private set; }
        public static bool anyKeyDown => anyKey;
        /// <summary>
        /// The touch count is always zero here, so there is never a valid index for GetTouch,
        /// unlike Unity on a touch device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => throw new ArgumentException("Index out of bounds.");
        public static bool GetMouseButtonUp(int b) => b == 0 && up;
        /// <summary>
        /// Keys are cleared at every EndFrame, so GetKey is true for one frame only and matches
        /// GetKeyDown, while Unity's GetKey stays true as long as a key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
        /// <summary>
        /// Unity smooths axis values through its input settings and throws for an axis name that is
        /// not set up; this stub returns -1, 0 or 1 at once and returns 0 for any other name.
        /// </summary>
        public static float GetAxis(string axis) => axis switch
        {
            "Horizontal" => (keys.Contains(KeyCode.RightArrow) || keys.Contains(KeyCode.D) ? 1 : 0) - (keys.Contains(KeyCode.LeftArrow) || keys.Contains(KeyCode.A) ? 1 : 0),
            "Vertical" => (keys.Contains(KeyCode.UpArrow) || keys.Contains(KeyCode.W) ? 1 : 0) - (keys.Contains(KeyCode.DownArrow) || keys.Contains(KeyCode.S) ? 1 : 0),
            _ => 0
        };

        internal static void Reset() { queued.Clear(); keys.Clear(); up = anyKey = false; typed = ""; mousePosition = new Vector3(-1, -1, 0); }

        // What the host feeds in, in GUI coordinates (origin at the top left); each acts in the next frame.
        public static void QueueMove(float x, float y) => queued.Enqueue(() => mousePosition = new Vector3(x, Screen.height - y, 0));
        public static void QueueClick(float x, float y) => queued.Enqueue(() => { mousePosition = new Vector3(x, Screen.height - y, 0); up = true; });
        public static void QueueKey(KeyCode k) => queued.Enqueue(() => { keys.Add(k); anyKey = true; });
        public static void QueueText(string text) => queued.Enqueue(() => { typed += text; anyKey = true; });

        internal static void BeginFrame() { if (queued.Count > 0) queued.Dequeue()(); }
        internal static void EndFrame() { keys.Clear(); up = anyKey = false; typed = ""; }
        internal static bool Clicked => up;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message);
        public static void LogError(object message) => Engine.LogError(message?.ToString());
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = default;
            float best = float.MaxValue;
            // Only BoxColliders are tested here, while Unity's Raycast hits every kind of
            // collider.
            foreach (var go in Engine.All.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0).ToList())
                foreach (var box in go.components.OfType<BoxCollider>())
                    if (box.enabled && box.Raycast(ray, distance, out float d) && d < best)
                    {
                        best = d;
                        hit = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d) };
                    }
            return best < float.MaxValue;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-device";
    }

    public static class Resources
    {
        /// <summary>
        /// Returns null and unloads nothing, unlike Unity, which starts an unload and returns an
        /// AsyncOperation.
        /// </summary>
        public static object UnloadUnusedAssets() => null;
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, object> assets = new Dictionary<string, object>();

        internal static AssetBundle FromFile(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            foreach (var n in SceneFile.Parse(File.ReadAllText(path), path).Children)
            {
                switch (n.Keyword)
                {
                    case "scene": Engine.bundleScenes[n.Name] = n; break;
                    case "object": bundle.assets[n.Name] = n; break;
                    case "texture":
                        var a = n.Args;
                        bundle.assets[a[0]] = new Texture2D { name = a[0], width = a.Length > 2 ? int.Parse(a[1]) : 64, height = a.Length > 2 ? int.Parse(a[2]) : 64 };
                        break;
                    case "clip": bundle.assets[n.Args[0]] = new AudioClip { name = n.Args[0] }; break;
                    case "material": bundle.assets[n.Name] = new Material { name = n.Name }; break;
                    default: Engine.LogError($"{path}:{n.Line}: unknown entry {n.Keyword}"); break;
                }
            }
            return bundle;
        }

        // A prefab is built the first time it is asked for and is not in the scene.
        public Object Load(string name)
        {
            if (name == null || !assets.TryGetValue(name, out var a)) return null;
            if (a is SceneFile.Node node) assets[name] = a = SceneFile.Build(node, null, false, new List<Component>());
            return (Object)a;
        }

        /// <summary>
        /// Does nothing in this stub, while Unity frees the bundle and, when the flag is true, also
        /// the objects loaded from it.
        /// </summary>
        public void Unload(bool all) { }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        const float LoadTime = 1f;
        readonly string path;
        readonly float started;
        AssetBundle bundle;

        public WWW(string url)
        {
            path = url.StartsWith("file://") ? url.Substring(7) : url.StartsWith("file:") ? url.Substring(5) : url;
            started = Time.realtimeSinceStartup;
            if (!File.Exists(path)) error = "Couldn't open file " + path;
        }

        public string url => path;
        public string error { get; }
        /// <summary>
        /// Progress here is a fixed one-second timer on real time and does not follow any transfer,
        /// unlike Unity.
        /// </summary>
        public float progress => Math.Min(1f, (Time.realtimeSinceStartup - started) / LoadTime);
        public bool isDone => error != null || progress >= 1f;
        public string text => error == null ? File.ReadAllText(path) : "";
        public AssetBundle assetBundle => error != null ? null : bundle ??= AssetBundle.FromFile(path);
        /// <summary>
        /// A new, empty texture named after the file is returned on each call, and the file's
        /// contents are never read.
        /// </summary>
        public Texture2D texture => new Texture2D { name = Path.GetFileName(path) };
        public MovieTexture movie => new MovieTexture { name = Path.GetFileName(path) };
        public void Dispose() { }
    }
}
