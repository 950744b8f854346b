// Stand-in for the Unity engine, not the engine itself: the values, components and services that
// the scripts in src/ and the start in example/ call, each doing the plain work its callers need.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    }

    // holds its Euler angles, in degrees
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion identity => default;
        public static Quaternion Euler(float x, float y, float z) => new(new Vector3(x, y, z));
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color black => new(0, 0, 0, 1);
        public static Color white => new(1, 1, 1, 1);
    }

    public struct Touch { }

    public static class Input
    {
        // fingers on the screen, as the start sets them
        public static int touchCount;
        public static Touch GetTouch(int index) => new Touch();
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        // the start stops once this is set
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    // keeps its values in a small text file in the working folder, so they outlive the run
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, float> Read() => File.Exists(FileName)
            ? File.ReadLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static float GetFloat(string key) => Read().GetValueOrDefault(key);

        public static void SetFloat(string key, float value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public class SerializeField : Attribute { }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public Collision(GameObject hit) => gameObject = hit;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    // plays from its start until Stop
    public class AudioSource : Component
    {
        public bool isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // the start's builder: makes the objects of the scene named
        public static Action<string> sceneBuilder;
        internal static string pending;
        static Scene active;

        // the next frame step carries the load out
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        internal static void Load()
        {
            active.name = pending;
            pending = null;
            sceneBuilder(active.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color;
    }
}
