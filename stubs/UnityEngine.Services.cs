// Stand-in for the Unity engine's services (UnityEngine): time, input, screen, cursor,
// application, log, PlayerPrefs kept in PlayerPrefs.txt in the working folder, Resources read
// from Resources/ beside the program, and scenes that the host registers by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + string.Join(" / ", (e.StackTrace ?? "").Split((char)10).Take(4).Select(l => l.Trim())));
    }

    /// <summary>One key=value a line in PlayerPrefs.txt, read on each call and written on each set.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt");

        static Dictionary<string, string> Read()
        {
            var d = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return d;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('=');
                if (i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
            }
            return d;
        }

        static void Set(string key, string value)
        {
            var d = Read();
            d[key] = value;
            File.WriteAllLines(FilePath, d.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) => Read().ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) =>
            Read().TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Resources/path.* beside the program, or null.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Buttons and mouse state that the host sets; presses last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int mouseButton = -1;
        public static Vector3 mousePosition { get; set; }

        public static void PressButton(string name) => buttonsDown.Add(name);
        public static void SetMouse(int button, Vector3 position, float dx, float dy)
        {
            mouseButton = button;
            mousePosition = position;
            axes["Mouse X"] = dx;
            axes["Mouse Y"] = dy;
        }

        /// <summary>
        /// An unknown button name simply gives false here, whereas Unity throws an
        /// ArgumentException for a button not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        /// <summary>
        /// Only one mouse button counts as held at a time here, whereas Unity reports each button
        /// held independently.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseButton == button;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            axes.Clear();
            mouseButton = -1;
        }
    }

    public static class Screen
    {
        public static float dpi { get; set; } = 96f;
        /// <summary>
        /// These are fixed defaults that any code may set, whereas Unity reports the real display
        /// and gives these properties no setter.
        /// </summary>
        public static int height { get; set; } = 720;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public enum SystemLanguage { Chinese, English, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>From the system's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture.Name;
                if (c.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
                    return c.Contains("Hant") || c.EndsWith("TW") || c.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                return c.StartsWith("en", StringComparison.OrdinalIgnoreCase) || c.Length == 0 ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of this frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = new AsyncOperation { sceneName = sceneName };

        /// <summary>Activated at the end of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.pendingScene = new AsyncOperation { sceneName = sceneName };
    }
}
