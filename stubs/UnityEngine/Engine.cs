// Stand-in for the Unity player loop. Not part of Unity's API: the host and the tests drive the game
// through it. It holds the scene's objects, creates components and calls Awake, Start, Update and
// OnGUI, steps coroutines on the game clock, delivers SendMessage by reflection, instantiates and
// destroys objects, and loads scenes and bundles from the plain text files of the data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame moves the game clock forward by exactly this step, however long the frame
        /// really takes; in Unity, Time.deltaTime follows the real time between frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        internal static readonly Dictionary<string, SceneFile.Node> bundleScenes = new Dictionary<string, SceneFile.Node>();
        static (string name, bool additive)? pendingLevel;
        public static bool QuitRequested { get; internal set; }
        public static string LoadedLevel { get; private set; } = "";
        public static readonly List<string> Errors = new List<string>();
        public static TextWriter Log = Console.Error;

        // Starts the player afresh: data folder, save folder, screen, then the first scene.
        public static void Boot(string dataPath, string savePath, string firstScene = "splash", int width = 1024, int height = 768)
        {
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); bundleScenes.Clear(); Errors.Clear();
            pendingLevel = null; QuitRequested = false;
            Application.dataPath = dataPath; Application.persistentDataPath = savePath;
            Directory.CreateDirectory(savePath);
            Screen.Reset(width, height);
            // Random is reseeded with the same fixed number at each boot, so every run draws the
            // same values; Unity sets its seed from an arbitrary value such as the clock at
            // startup.
            Time.Reset(); Input.Reset(); GUI.Reset(); Random.InitState(12345);
            LoadLevelNow(firstScene, false);
        }

        // One frame: clock, input, Start/Update, coroutines, animations, OnGUI, destroys, level loads.
        public static void Frame()
        {
            Time.Advance(FrameTime);
            Input.BeginFrame();
            var behaviours = Behaviours();
            foreach (var mb in behaviours)
                if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (var mb in behaviours)
                if (mb.started && Live(mb) && mb.enabled) Call(mb, "Update");
            StepCoroutines();
            var active = objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();
            foreach (var anim in active.SelectMany(o => o.components.OfType<Animation>()))
                anim.Advance(Time.deltaTime);
            GUI.BeginFrame();
            foreach (var tex in active.SelectMany(o => o.components.OfType<GUITexture>()))
                if (tex.enabled && tex.texture != null) GUI.Record("guitexture", new Rect(0, 0, Screen.width, Screen.height), tex.texture.name, null);
            // Each live, enabled behaviour gets one OnGUI call per frame here, in order of its GUI
            // depth; Unity calls OnGUI several times a frame, once per GUI event such as layout,
            // repaint and input.
            foreach (var mb in Behaviours().Where(b => b.started && Live(b) && b.enabled).OrderBy(b => b.guiDepth).ToList())
            {
                var m = Message(mb.GetType(), "OnGUI");
                if (m == null) continue;
                GUI.depth = mb.guiDepth;
                GUI.BeginScript(mb);
                Invoke(mb, m, null);
                GUI.EndScript();
                mb.guiDepth = GUI.depth;
            }
            GUI.Finish();
            Input.EndFrame();
            foreach (var p in pendingDestroy.Where(p => p.at <= Time.time).ToList()) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
            if (pendingLevel is (string name, bool additive)) { pendingLevel = null; LoadLevelNow(name, additive); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        static bool Live(Component c) => !c.destroyed && c.go != null && !c.go.destroyed && c.go.activeInHierarchy;
        static List<MonoBehaviour> Behaviours() => objects.ToList().Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        public static IEnumerable<GameObject> All => objects.Where(o => !o.destroyed);

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Log.WriteLine(message);
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type t, string name, int argc, object value = null)
        {
            MethodInfo best = null;
            for (var type = t; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == argc && (argc == 0 || value == null || ps[0].ParameterType.IsInstanceOfType(value) || ps[0].ParameterType.IsPrimitive)) return m;
                    if (best == null && ps.Length <= 1) best = m;
                }
            return best;
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
        {
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(value, ps[0].ParameterType) };
                var result = m.Invoke(mb, args);
                if (result is IEnumerator routine) return StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e) { LogException(e.InnerException, mb); }
            catch (Exception e) { LogException(e, mb); }
            return null;
        }

        static object ConvertArg(object value, Type t)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void LogException(Exception e, Object context)
        {
            LogError($"{e.GetType().Name}: {e.Message} ({context?.GetType().Name} on {(context as Component)?.go?.name})\n{e.StackTrace}");
        }

        // The messages Unity sends every frame (Start, Update, OnGUI, Awake), looked up once a type.
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Message(Type t, string name)
        {
            if (!messages.TryGetValue((t, name), out var m)) messages[(t, name)] = m = FindMethod(t, name, 0);
            return m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            var m = Message(mb.GetType(), name);
            if (m != null) Invoke(mb, m, null);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0, value);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, value);
            }
            if (!received) LogError($"SendMessage {name} has no receiver! ({go.name})");
        }

        public static void BroadcastFocus(bool focus)
        {
            foreach (var mb in Behaviours().Where(b => Live(b)))
            {
                var m = FindMethod(mb.GetType(), "OnApplicationFocus", 1, focus);
                if (m != null) Invoke(mb, m, focus);
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                object y = co.routine.Current;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
                co.waitOn = y;
            }
            catch (Exception e) { co.done = true; LogException(e, co.owner); }
        }

        static bool Ready(Coroutine co) => co.waitOn switch
        {
            WaitForSeconds _ => Time.time >= co.resumeAt,
            WWW www => www.isDone,
            Coroutine c => c.done,
            _ => true
        };

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if ((object)co.owner.go == null || co.owner.destroyed || co.owner.go.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- creation, instantiation, destruction ----------

        internal static Component CreateComponent(Type type, GameObject go)
        {
            if (type == typeof(Transform)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            NameStyles(c);
            return c;
        }

        // GUIStyle fields take their field's name, so the printed screen says which style a box shows.
        static void NameStyles(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) is GUIStyle s && string.IsNullOrEmpty(s.name)) s.name = f.Name;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour mb && c.go.activeInHierarchy) Call(mb, "Awake");
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>();
            var clone = CloneTree(srcGo, null, map);
            clone.name = srcGo.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            foreach (var c in map.Values.OfType<Component>().ToList()) Awake(c);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            src.transform.CopyTo(go.transform);
            if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children.Where(t => !t.destroyed)) CloneTree(ch.go, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (!IsGameScript(src.GetType())) { src.CopyTo(dst); return; }
            ((Behaviour)src).CopyTo(dst);
            for (var t = src.GetType(); t != null && IsGameScript(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null;
                    if (!serialized || !IsSerializable(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) v = mapped;
                    else if (v is System.Array arr) v = arr.Clone();
                    else if (v is GUIStyle s) v = s;
                    f.SetValue(dst, v);
                }
            NameStyles(dst);
        }

        static bool IsGameScript(Type t) => t.Assembly != typeof(Engine).Assembly;

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            // Fields of List<T> or of other [Serializable] class types fail this test and are left
            // as the clone's constructor set them, whereas Unity's Instantiate copies those too.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t == typeof(GUIStyle);
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            pendingDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.go);
                go.transform._parent?.children.Remove(go.transform);
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void DontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.go;
            if (go != null) go.transform.root.go.dontDestroy = true;
        }

        internal static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[^1]) continue;
                var t = go.transform; bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t._parent; ok = t != null && t.go.name == parts[i]; }
                if (ok && (!name.StartsWith("/") || t._parent == null)) return go;
            }
            return null;
        }

        // ---------- scenes ----------

        internal static void LoadLevel(string name, bool additive) => pendingLevel = (name, additive);

        static void LoadLevelNow(string name, bool additive)
        {
            SceneFile.Node scene;
            if (!bundleScenes.TryGetValue(name, out scene))
            {
                string path = Path.Combine(Application.dataPath, name);
                if (!File.Exists(path)) { LogError($"Level '{name}' couldn't be loaded because it has not been added to the build settings."); return; }
                scene = SceneFile.Parse(File.ReadAllText(path), path).Children.FirstOrDefault(n => n.Keyword == "scene" && n.Name == name);
                if (scene == null) { LogError($"Level '{name}' is not in {path}"); return; }
            }
            if (!additive)
                foreach (var go in objects.ToList())
                    if (!go.destroyed && go.transform._parent == null && !go.dontDestroy) DestroyNow(go);
            if (!additive) LoadedLevel = name;
            var created = new List<Component>();
            foreach (var node in scene.Children.Where(n => n.Keyword == "object"))
                SceneFile.Build(node, null, true, created);
            foreach (var c in created) Awake(c);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitOn;
        internal float resumeAt;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is dropped, so adding this script adds nothing else; in Unity, adding
        /// a script with this attribute also adds the required component.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
