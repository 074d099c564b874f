// Stand-in for the Unity engine's runtime services (Debug, Input, Camera, PlayerPrefs, Resources,
// audio, 2D physics bodies, scene loading): a plain replacement, not the engine. There is no
// window, sound device or physics here: input is set by the example, audio plays nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Input as the example sets it between frames.
    public static class Input
    {
        static readonly bool[] down = new bool[3], held = new bool[3];
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static void SetMouseButton(int button, bool isDown, bool isHeld)
        {
            down[button] = isDown;
            held[button] = isHeld;
        }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static void SetTouches(params Touch[] current) => touches = current;
        internal static void Clear()
        {
            Array.Clear(down);
            Array.Clear(held);
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    // Screen of 800 x 600 pixels, 100 pixels a world unit around the camera's position.
    public class Camera : Behaviour
    {
        const float Width = 800, Height = 600, PixelsPerUnit = 100;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Width / 2) / PixelsPerUnit, (p.y - Height / 2) / PixelsPerUnit, p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) * PixelsPerUnit + Width / 2, (p.y - transform.position.y) * PixelsPerUnit + Height / 2, 0);
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Canvas : Behaviour { }

    public class Sprite : Object { }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // The engine's loop moves the body by its velocity at each fixed step.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
    }

    // Held in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // No sound device: Play makes no sound.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public void Play() { }
    }

    public static class Resources
    {
        // Reads path + ".wav" from the Resources folder beside the program; null when missing.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (typeof(T) != typeof(AudioClip) || !File.Exists(file)) return null;
            byte[] wav = File.ReadAllBytes(file);
            int byteRate = BitConverter.ToInt32(wav, 28);
            int at = 12;
            while (at + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, at, 4) != "data")
                at += 8 + BitConverter.ToInt32(wav, at + 4);
            int size = at + 8 <= wav.Length ? BitConverter.ToInt32(wav, at + 4) : 0;
            return (T)(Object)new AudioClip { name = Path.GetFileName(path), length = (float)size / byteRate };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Queued: the engine loads the scene at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
