// Stand-in for the Unity engine's values, assets, settings, sound and 2D bodies: only what the
// game's scripts call. Sounds are logged, not played; bodies keep a velocity, nothing moves them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public static class Random
    {
        private static System.Random mRandom = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * (mRandom.Next(0x1000001) / (float)0x1000000);

        // The upper end excluded.
        public static int Range(int min, int max) => max > min ? mRandom.Next(min, max) : min;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working directory, a key=value line each, read on every get
    /// and written on every set, so a second launch reads what the first wrote.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string mPath = "PlayerPrefs.txt";

        public static string GetString(string key, string defaultValue = "") => load().TryGetValue(key, out string value) ? value : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, "" + value);

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = load();
            prefs[key] = value;
            File.WriteAllLines(mPath, prefs.Select(pref => pref.Key + "=" + pref.Value));
        }

        private static Dictionary<string, string> load() => !File.Exists(mPath) ? new Dictionary<string, string>()
            : File.ReadAllLines(mPath).Select(line => line.Split('=', 2)).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => pair[1]);
    }

    /// <summary>
    /// Loads the file under the program's Resources/ folder whose path less its extension is the
    /// path asked for, as Unity resolves it; null when there is none.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/') == path);
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            // Any GameObject comes back new and empty, named after the file, unlike Unity, which
            // returns the stored prefab with its children and components; other types get a bare
            // instance, and only a TextAsset gets the file's contents.
            Object asset = systemTypeInstance == typeof(GameObject) ? new GameObject(name) : (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = name;
            if (asset is TextAsset textAsset)
            {
                textAsset.text = File.ReadAllText(file);
            }
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Ignores volumeScale and AudioListener.volume, unlike Unity, which plays the clip scaled
        /// by both.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound: " + clip.name);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;

        public void AddForce(Vector2 force)
        {
            // Adds the force straight to the velocity at once, unlike Unity, which applies it in
            // the next physics step, scaled by the body's mass.
            velocity += force;
        }
    }
}
