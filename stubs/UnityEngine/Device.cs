// Stand-in for the Unity engine: camera, screen, input, art, sound and saved preferences.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float unitsPerPixel => orthographicSize * 2f / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// What the device pressed for the next frame; the host sets it and the frame clears it.
    /// </summary>
    public static class Input
    {
        static bool mouseDown;
        static Touch? touch;
        static KeyCode? keyUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touch == null ? 0 : 1;

        public static void SetMouseDown(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }

        public static void SetTouchEnded(Vector2 position) => touch = new Touch { position = position, phase = TouchPhase.Ended };
        public static void SetKeyUp(KeyCode key) => keyUp = key;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static Touch GetTouch(int index) => touch.Value;
        public static bool GetKeyUp(KeyCode key) => keyUp == key;

        internal static void Clear()
        {
            mouseDown = false;
            touch = null;
            keyUp = null;
        }
    }

    /// <summary>
    /// Blank art: a name and a size.
    /// </summary>
    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, float width = 1f, float height = 1f)
        {
            this.name = name;
            bounds.size = new Vector3(width, height, 0f);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    /// <summary>
    /// Blank sound: a name and a length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Clip names played since the host last printed them.
        /// </summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;

        public void Play() => played.Add(clip.name);
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    /// <summary>
    /// Integer preferences kept in a text file of key=value lines, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void Open(string file)
        {
            path = file;
            values = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
    }
}
