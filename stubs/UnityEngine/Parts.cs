// Stand-in for the Unity engine: the parts that keep what they are given, input, time, the camera,
// PlayerPrefs and the application. Nothing is drawn or heard; a run reads their state instead.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum UserAuthorization { WebCam }

    public static class Time
    {
        /// <summary>
        /// Counts whole frames of Engine.FrameTime, so it only moves when the host runs a frame,
        /// unlike Unity, where it follows the real time between frames.
        /// </summary>
        public static float time { get { return (float)(Engine.frame * (double)Engine.FrameTime); } }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }
        /// <summary>
        /// Any button but 0 always reads false, unlike Unity, where 1 and 2 are the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    /// <summary>An orthographic camera on a fixed 1280 x 720 screen.</summary>
    public class Camera : Behaviour
    {
        const float Width = 1280, Height = 720;
        public float orthographicSize = 5;

        /// <summary>The scene's first camera; a scene without one gets one at (0, 0, -10).</summary>
        public static Camera main
        {
            // Takes the first active camera in creation order and never gives null, unlike Unity,
            // which looks for the MainCamera tag and gives null without one.
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (!go.destroyed && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                GameObject cam = new GameObject("Main Camera");
                cam.transform.position = new Vector3(0, 0, -10);
                return cam.AddComponent<Camera>();
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * orthographicSize * Width / Height, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Width, s.y / Height, s.z)); }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (orthographicSize * Width / Height) + 1) / 2 * Width, ((w.y - p.y) / orthographicSize + 1) / 2 * Height, w.z - p.z);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(size.x * Math.Abs(transform.localScale.x), size.y * Math.Abs(transform.localScale.y), 0)); }
        }
    }

    /// <summary>Keeps its parameters; a trigger reads as a true bool until the host clears it.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays silently: isPlaying is true from Play until its clip's length has passed.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float playedAt = -1;
        public void Play() { playedAt = Time.time; }
        public bool isPlaying { get { return playedAt >= 0 && (clip == null || Time.time < playedAt + clip.length); } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    /// <summary>The on-screen keyboard; the host types the text and finishes it (Engine.Type).</summary>
    public class TouchScreenKeyboard
    {
        internal static TouchScreenKeyboard last;
        public string text;
        public bool done, wasCanceled;
        public static TouchScreenKeyboard Open(string text) { return last = new TouchScreenKeyboard { text = text }; }
    }

    public static class Application
    {
        /// <summary>Recorded in hasQuit, for the host to read; the player goes on.</summary>
        public static void Quit() { hasQuit = true; }
        public static bool hasQuit { get; internal set; }
        public static bool isLoadingLevel { get { return SceneManagement.SceneManager.loading; } }
        /// <summary>
        /// Finishes at once and asks nothing, unlike Unity, which may show a permission prompt.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true }; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
