// Stand-in for the engine's static services: Time, Debug, Application, Screen, Cursor, Input,
// Resources and WWW. Part of the plain engine stand-in in stubs/UnityEngine: input is fed by the
// host program, resources are the placeholder files of the Resources/ folder, WWW makes real
// HTTP GET requests, and there is no window or renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Read-only here and taken from the engine's frame time, whereas Unity lets scripts set
        /// fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        internal static int frameCount;

        internal static void Advance(float step)
        {
            frameCount++;
            realtimeSinceStartup += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public static class Debug
    {
        static readonly Dictionary<string, int> lastPrinted = new Dictionary<string, int>();
        /// <summary>Every message, for the host and tests to read.</summary>
        internal static readonly List<string> History = new List<string>();

        // A message repeated every frame is printed once, and again only after a second without it.
        static void Write(string text)
        {
            History.Add(text);
            bool repeat = lastPrinted.TryGetValue(text, out int frame) && Time.frameCount - frame <= 60;
            lastPrinted[text] = Time.frameCount;
            if (!repeat) System.Console.Out.WriteLine(text);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        /// <summary>
        /// These draw calls have empty bodies and draw nothing, whereas Unity draws the lines in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static bool isLoadingLevel { get; internal set; }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static void LoadLevel(string name)
        {
            if (!Engine.SceneNames.Contains(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(name);
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.SceneNames.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(index);
        }

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// These are fixed values here; Unity reports the display's actual resolution and the modes
        /// it supports.
        /// </summary>
        public static Resolution currentResolution => new Resolution(1920, 1080);

        public static Resolution[] resolutions => new[]
        {
            new Resolution(640, 480), new Resolution(800, 600), new Resolution(1024, 768),
            new Resolution(1280, 720), new Resolution(1280, 1024), new Resolution(1920, 1080),
        };

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        internal static Texture2D texture;

        /// <summary>
        /// The hotspot and cursor mode are ignored and only the texture is kept, whereas Unity uses
        /// both to draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Comma, Period,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyCode[][]> axes = new Dictionary<string, KeyCode[][]>();
        static float lastMouseX;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Reads the input settings: "Name: keys" for a button, "Name: negative keys | positive keys" for an axis, "Name: mouse x" for the pointer.</summary>
        internal static void LoadSettings(string path)
        {
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                int colon = line.IndexOf(':');
                string name = line.Substring(0, colon).Trim();
                axes[name] = line.Substring(colon + 1).Split('|')
                    .Select(side => side.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                        .Where(k => k != "mouse x").Select(k => Enum.Parse<KeyCode>(k)).ToArray()).ToArray();
            }
        }

        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        internal static void SetMousePosition(float x, float guiY) => mousePosition = new Vector3(x, Screen.height - guiY, 0);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            lastMouseX = mousePosition.x;
        }

        static KeyCode[][] Axis(string name) =>
            axes.TryGetValue(name, out KeyCode[][] keys) ? keys : throw new ArgumentException("Input Axis " + name + " is not setup.");

        public static float GetAxis(string axisName)
        {
            KeyCode[][] keys = Axis(axisName);
            if (keys.Length == 1 && keys[0].Length == 0) return (mousePosition.x - lastMouseX) * 0.1f;
            // Key axes jump straight to -1, 0 or 1 here, where Unity eases them toward those
            // values by the axis sensitivity and gravity.
            float value = 0;
            if (keys.Length > 1 && keys[1].Any(held.Contains)) value += 1;
            if (keys[0].Any(held.Contains)) value -= keys.Length > 1 ? 1 : -1;
            return value;
        }

        public static bool GetButton(string buttonName) => Axis(buttonName).SelectMany(k => k).Any(held.Contains);
        public static bool GetButtonDown(string buttonName) => Axis(buttonName).SelectMany(k => k).Any(down.Contains);
        public static bool GetButtonUp(string buttonName) => Axis(buttonName).SelectMany(k => k).Any(up.Contains);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
    }

    public static class Resources
    {
        /// <summary>The Resources/ folder of placeholders; set by the host.</summary>
        internal static string Root;
        /// <summary>Objects the host makes in code (prefabs), by path.</summary>
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Registered.TryGetValue(path, out Object made)) return systemTypeInstance.IsInstanceOfType(made) ? made : null;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            if (file == null) return null;
            Object o = LoadFile(file);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static Object[] LoadAll(string path)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f).Select(LoadFile).Where(o => o != null).ToArray();
        }

        static Object LoadFile(string file)
        {
            if (loaded.TryGetValue(file, out Object o)) return o;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".png": o = Texture2D.FromPng(name, File.ReadAllBytes(file)); break;
                // The clip carries only a name and no sound data is read from the file, unlike a
                // clip Unity imports.
                case ".wav": o = new AudioClip { name = name }; break;
                case ".guiskin": o = GUISkin.Parse(name, File.ReadAllLines(file)); break;
                // Any other extension gives null, so text files and the other asset types that
                // Unity's Resources.Load returns cannot be loaded here.
                default: return null;
            }
            return loaded[file] = o;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>A real HTTP GET; the HTTP client honours the standard proxy variables.</summary>
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                using HttpResponseMessage response = await client.GetAsync(url);
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                return body;
            });
        }

        public bool isDone => request.IsCompleted;

        // The host's frames run faster than real time: a coroutine waiting on a request lets it finish first.
        internal void Wait() => ((IAsyncResult)request).AsyncWaitHandle.WaitOne(client.Timeout);

        public string text => request.IsCompletedSuccessfully ? request.Result : string.Empty;

        public string error => !request.IsCompleted ? null : request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "cancelled";

        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }
}
