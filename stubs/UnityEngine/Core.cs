// The engine's stand-in: values, resources, saved preferences, the screen and the other engine
// services that the scripts call. No art and no sound: sprites are blank and audio only keeps its
// volume.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Supplies the engine value types and services the scripts call, all within the program.
    /// Resources are read as text from a Resources folder beside the program, and each named prefab
    /// is one cached blank template. Preferences round-trip through a JSON file on every call.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

        /// <summary>
        /// Prints only x and y, unlike Unity's Vector3, whose text also includes z.
        /// </summary>
        public override string ToString() => FormattableString.Invariant($"({x}, {y})");
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Input
    {
        /// <summary>
        /// A plain field that stays at zero until something sets it, unlike Unity, where it is a
        /// read-only property that follows the mouse.
        /// </summary>
        public static Vector3 mousePosition;
    }

    /// <summary>One fixed screen of 960 x 540 pixels, one world unit a pixel, the origin at its centre.</summary>
    public class Camera
    {
        const float Width = 960;
        const float Height = 540;

        public static Camera main { get; } = new Camera();

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + Width / 2, p.y + Height / 2, p.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Width / 2, p.y - Height / 2, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Width, p.y * Height, p.z));
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("" + message);
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// A prefab (Prefab/NAME) is a blank template outside the scene; anything else is the text of
        /// the file under the program's Resources folder whose name without extension is path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (path.StartsWith("Prefab/"))
            {
                string name = path.Substring(7);
                if (!prefabs.ContainsKey(name)) prefabs[name] = new GameObject(name, false);
                return prefabs[name];
            }
            string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == System.IO.Path.GetFileName(path)) : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }

        /// <summary>
        /// Always gives an empty array, unlike Unity, which returns every asset of the type under
        /// the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
    }

    /// <summary>Kept in PlayerPrefs.json in the current folder; every change is written at once.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";

        static Dictionary<string, string> Read() => File.Exists(FileName) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();

        static void Write(Dictionary<string, string> prefs) => File.WriteAllText(FileName, JsonSerializer.Serialize(prefs));

        public static string GetString(string key) => Read().TryGetValue(key, out var value) ? value : string.Empty;

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteKey(string key)
        {
            var prefs = Read();
            prefs.Remove(key);
            Write(prefs);
        }

        public static void Save()
        {
            // Nothing left to write: SetString and DeleteKey write the file themselves.
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Component
    {
        public float volume = 1;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
