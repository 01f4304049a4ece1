// Stand-in for Unity's engine services: Time (simulated), Debug, Application, Screen, Input (set by the
// player's typed commands), PlayerPrefs (a file under GAMES_DATA), Resources (registered by the player),
// coroutine yields, the inspector attributes and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Each frame advances a fixed step; nothing sleeps in real time.</summary>
        public static float deltaTime { get { return 1f / 30f; } }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }

        static void Write(string line)
        {
            EngineLoop.Logs.Add(line);
            EngineLoop.OnLog?.Invoke(line);
        }
    }

    public static class Application
    {
        public static string productName = "Games";

        /// <summary>The folder that the setting GAMES_DATA names (else a folder under the user's data).</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAMES_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Games");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Does not stop anything: frames keep running, and only QuitRequested tells the player to
        /// end.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }

    public enum ScreenOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static ScreenOrientation orientation;
        public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortrait;

        internal static void Reset()
        {
            width = 1920;
            height = 1080;
            orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    public enum KeyCode { None, Space, Escape }

    public static class Input
    {
        static readonly bool[] down = new bool[3], pressed = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static DeviceOrientation deviceOrientation { get; set; }

        public static bool GetMouseButton(int button) { return pressed[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The player presses or releases a mouse button for the coming frame.</summary>
        public static void SetMouseButton(int button, bool isPressed)
        {
            if (isPressed && !pressed[button])
                down[button] = true;
            if (!isPressed && pressed[button])
                up[button] = true;
            pressed[button] = isPressed;
        }

        /// <summary>The player presses a key for the coming frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(pressed, 0, 3);
            mousePosition = Vector3.zero;
            deviceOrientation = DeviceOrientation.LandscapeLeft;
        }
    }

    /// <summary>
    /// Values load from the JSON file on first use and reach it only through Save or
    /// Application.Quit; EngineLoop.Reset drops unsaved changes by calling Reload.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        /// <summary>Forgets what is in memory; the next read loads the file again.</summary>
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static void DeleteAll() { Values.Clear(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The player registers the assets that Resources.Load finds.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        /// <summary>
        /// Finds only assets given to Register under exactly that path, not files in Resources
        /// folders as Unity does.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return assets.TryGetValue(path, out var a) ? a as T : null;
        }

        public static Object Load(string path) { return Load<Object>(path); }

        /// <summary>
        /// Unloads nothing; a coroutine that yields the returned operation goes on at its next
        /// step.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        internal static void Reset() { assets.Clear(); }
    }

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, through the builder registered under that name.</summary>
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }

        public static Scene GetActiveScene()
        {
            return new Scene { name = EngineLoop.ActiveScene };
        }
    }
}
