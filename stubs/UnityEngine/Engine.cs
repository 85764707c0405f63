// Stand-in for the Unity engine: its static services (time, input, screen, prefs, resources, scenes, physics
// queries, logging) and attributes. Hosts set Input and Screen; services that would reach the device record calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Mouse0, Mouse1 }

    /// <summary>The host sets what the player does; GetKeyDown holds for the frame after PressKey.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        static HashSet<int> mouseButtons = new HashSet<int>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static void SetMouseButton(int button, bool down) { if (down) mouseButtons.Add(button); else mouseButtons.Remove(button); }
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static bool GetMouseButton(int button) => mouseButtons.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        internal static void EndFrame() => keysDown.Clear();
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Application
    {
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Addresses the game asked the device to open.</summary>
        public static List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) => OpenedURLs.Add(url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    /// <summary>In memory for the process, with Unity's defaults; a key keeps the type it was set with.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    /// <summary>
    /// The asset database's part: what the host registered under a path; otherwise a blank placeholder of the asked
    /// art type (a bare GameObject for an untyped load). Never a game component.
    /// </summary>
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// Registers an asset. A GameObject becomes a prefab: it leaves the scene and is kept as saved active, so build
        /// it inactive and nothing in it wakes until it is instantiated.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.transform.parent = null;
                go.isAsset = true;
                go.m_ActiveSelf = true;
            }
            assets[path] = asset;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (assets.TryGetValue(path, out var a)) return type.IsInstanceOfType(a) ? a : null;
            if (type == typeof(Object)) type = typeof(GameObject);
            if (typeof(Component).IsAssignableFrom(type) || type.Assembly != typeof(Object).Assembly) return null;
            if (placeholders.TryGetValue((path, type), out var p)) return p;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) p = new GameObject(name, false, true);
            else if (type == typeof(Texture) || type == typeof(Texture2D)) p = new Texture2D(1, 1);
            else if (type == typeof(Material)) p = new Material(Shader.Find("Standard"));
            else p = (Object)Activator.CreateInstance(type, true);
            p.name = name;
            return placeholders[(path, type)] = p;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity);

        /// <summary>The nearest enabled collider whose world box the ray enters; a box the ray starts in is not hit, as in Unity.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            bool hit = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                var box = c.bounds;
                if (box.Contains(ray.origin) || !box.IntersectRay(ray, out float d) || d > best) continue;
                best = d;
                hit = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c };
            }
            return hit;
        }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    /// <summary>Movies are not played: the calls are recorded.</summary>
    public static class Handheld
    {
        public static List<string> PlayedMovies = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            PlayedMovies.Add(path + " " + controlMode);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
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
        internal static string active = "";
        public static Scene GetActiveScene() => new Scene { name = active };
        /// <summary>At the end of the frame the scene's objects go and the builder the host registered builds the new one.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}
