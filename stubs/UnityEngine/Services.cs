// Stand-in for the engine's services: Time, Input, Camera, Resources (text files under
// Assets/Resources, prefabs from the host's builders, blank sprites), PlayerPrefs (kept in
// PlayerPrefs.json), Debug and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.Step;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static Vector2? touch;
        internal static bool down, held, up;

        public static int touchCount => touch.HasValue ? 1 : 0;

        /// <summary>
        /// The index is ignored and a missing touch throws on touch.Value, where Unity throws for
        /// any index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = touch.Value };

        public static Vector3 mousePosition => touch ?? Vector2.zero;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static bool GetMouseButton(int button) => button == 0 && (down || held);
    }

    /// <summary>A screen point is a world point here.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Camera.main here does not check whether the camera component is enabled, unlike Unity,
        /// which returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);

        public Vector3 WorldToScreenPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
    }

    public class TextAsset : Object
    {
        public string text { get; }

        internal TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        static string Root()
        {
            string here = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
            return Directory.Exists(here) ? here : Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
        }

        static TextAsset Text(string file) => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };

        public static Object Load(string path)
        {
            GameObject prefab = Engine.LoadPrefab(path);
            if (prefab != null) return prefab;
            if (path.StartsWith("Images/")) return new Sprite { name = path.Substring(path.LastIndexOf('/') + 1) };
            string full = Path.Combine(Root(), path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
            return file == null ? null : Text(file);
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Root(), path);
            if (systemTypeInstance != typeof(TextAsset) || !Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !Path.GetFileName(f).StartsWith("."))
                .OrderBy(f => f, StringComparer.Ordinal).Select(Text).ToArray<Object>();
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> values;

        static Dictionary<string, JsonElement> Values()
        {
            if (values == null)
                values = File.Exists(FileName) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FileName)) : new Dictionary<string, JsonElement>();
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = JsonSerializer.SerializeToElement(value);
            // The file is rewritten on every set, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FileName, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values().TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values().Clear();
            File.WriteAllText(FileName, "{}");
        }
    }

    public static class Debug
    {
        static readonly object gate = new object();

        public static bool isDebugBuild => false;

        public static void Log(object message)
        {
            lock (gate) Console.WriteLine(message);
        }

        public static void LogException(Exception exception) => Log("Exception: " + exception);
    }

    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>
        /// Always English here, where Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
