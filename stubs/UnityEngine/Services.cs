// Stand-in for Unity's static services: Time, Input (set by the host each frame), Event, Screen, Application,
// Debug (standard output), Gizmos (editor drawing, never called at run time), Resources (JSON assets in the
// output's Resources/ folder, blank placeholders for art and sound), Social (the platform's sign-in: never
// signed in) and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, A, D, S, W, Escape, LeftArrow, RightArrow, UpArrow, DownArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector2? scroll;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), heldKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static bool held, down, up;

        public static Touch[] touches { get { return new Touch[0]; } }
        public static void PressKey(KeyCode key) { keys.Add(key); heldKeys.Add(key); }
        public static void ReleaseKey(KeyCode key) { heldKeys.Remove(key); }
        public static void PressButton(string name) { buttons.Add(name); }
        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
        /// <summary>
        /// Here an unknown button name gives false, and an axis that was never set gives 0. Unity
        /// throws an ArgumentException for a name missing from its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return buttons.Contains(name); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
        /// <summary>
        /// Only button 0 ever reports here. Unity also reports the right and middle buttons as 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
            scroll = null;
            down = up = false;
        }

        internal static void Clear()
        {
            EndFrame();
            heldKeys.Clear();
            held = false;
        }
    }

    public enum EventType { Repaint, ScrollWheel }
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public Vector2 delta;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get { return dataPath ?? (persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent")); }
            // This is settable here, and the folder is created when the path is set or first read.
            // Unity's persistentDataPath is read-only.
            set { Directory.CreateDirectory(value); dataPath = value; }
        }

        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class Resources
    {
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Type[] placeholders = { typeof(Sprite), typeof(AudioClip), typeof(GameObject), typeof(RuntimeAnimatorController), typeof(Audio.AudioMixerSnapshot) };

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type type)
        {
            // The cache is keyed by path only, so loading the same path again with another type
            // returns the first asset, and the generic Load then gives null. Unity filters by the
            // requested type.
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(folder, path + ".json");
            if (File.Exists(file))
            {
                string json = File.ReadAllText(file);
                string typeName = (string)JsonNode.Parse(json)["$type"];
                if (typeName != null) type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                loaded[path] = asset;
                JsonUtility.FromJsonOverwrite(json, asset);
                return asset;
            }
            if (!placeholders.Contains(type)) return null;
            asset = type == typeof(GameObject) ? new GameObject(path, false) : (Object)Activator.CreateInstance(type, true);
            asset.name = path;
            return loaded[path] = asset;
        }
    }

    public interface ILocalUser { bool authenticated { get; } }

    public static class Social
    {
        class LocalUser : ILocalUser { public bool authenticated { get { return false; } } }
        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ShowAchievementsUI() { Debug.Log("Social: not signed in"); }
    }

    public class PropertyAttribute : Attribute { }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class CreateAssetMenu : Attribute { }
    public class SelectionBase : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class DisallowMultipleComponent : Attribute { }
    public class PreferBinarySerialization : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
