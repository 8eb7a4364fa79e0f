// Stand-in for the Unity engine: the frame loop, time, input, screen, camera, saved settings and
// scene loading. The host sets Screen and Input and calls Engine.Frame; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Physics steps once per frame, ahead of Start, and only Start, Update, invokes,
        /// coroutines and OnRenderImage are called; Unity steps physics on a fixed timestep and
        /// also calls FixedUpdate and LateUpdate.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.unscaledTime += seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Physics2D.Simulate();
            var running = Running();
            foreach (var b in running.Where(b => !b.started && Runs(b)))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in running.Where(b => b.started && Runs(b)))
            {
                Call(b, "Update");
            }
            foreach (var b in Running())
            {
                b.RunTimers();
            }
            var cam = Camera.main;
            if (cam)
            {
                foreach (var b in cam.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList())
                {
                    // No arguments are passed, so OnRenderImage gets a null source and
                    // destination; Unity passes the rendered image and its target.
                    Call(b, "OnRenderImage");
                }
            }
            foreach (var g in doomed.ToList())
            {
                Kill(g);
            }
            doomed.Clear();
            if (loading != null)
            {
                foreach (var g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
                {
                    Kill(g);
                }
                var build = SceneManagement.SceneManager.builders[loading.Value];
                loading = null;
                build();
            }
            Input.Next();
        }

        public static void Reset()
        {
            foreach (var g in GameObject.all.ToList())
            {
                Kill(g);
            }
            doomed.Clear();
            loading = null;
            Time.time = Time.deltaTime = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Input.Next();
            Input.touchCount = 0;
        }

        static List<MonoBehaviour> Running() =>
            GameObject.Found().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour b) => b.enabled && !b.gone && b.gameObject.activeInHierarchy;

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            GameObject.all.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
            foreach (var c in g.transform.children.ToList())
            {
                Kill(c.gameObject);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethods(members | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return null;
            var values = new object[m.GetParameters().Length];
            Array.Copy(args, values, Math.Min(args.Length, values.Length));
            try
            {
                return m.Invoke(b, values);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static bool Message(GameObject g, string name, object value)
        {
            var receivers = g.components.OfType<MonoBehaviour>().Where(b => Method(b.GetType(), name) != null).ToList();
            foreach (var b in receivers)
            {
                Call(b, name, value);
            }
            return receivers.Count > 0;
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1, unscaledTime;
        public static int frameCount;
    }

    public enum TouchPhase { Began, Stationary, Ended }
    public enum KeyCode { None, R }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
        public static Touch touch;
        public static bool mouseDown, mouseUp;
        public static KeyCode keyDown;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        /// <summary>
        /// The index is ignored; Unity throws for an index that is not below touchCount.
        /// </summary>
        public static Touch GetTouch(int index) => touch;

        internal static void Next()
        {
            mouseDown = mouseUp = false;
            keyDown = KeyCode.None;
            if (touch.phase == TouchPhase.Ended) touchCount = 0;
            touch.phase = TouchPhase.Stationary;
        }
    }

    public static class Screen
    {
        public static int width, height;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Assumes an orthographic camera with no rotation; Unity also handles perspective and
            // rotated cameras.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing; Unity's Blit draws the source into the destination through the material.
        /// </summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
        public static void Blit(RenderTexture source, RenderTexture dest) { }
    }

    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-stand-in", "playerprefs");

        static Dictionary<string, string> Read() => !File.Exists(path) ? new Dictionary<string, string>() :
            File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);

        public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? int.Parse(v) : 0;

        /// <summary>
        /// Each call rewrites the file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save runs or the app quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        public static void LoadScene(int sceneBuildIndex) => Engine.loading = sceneBuildIndex;
    }
}
