// Stand-in for the Unity engine's platform services: input fed by the host, camera, application,
// logging, scene manager, data files, audio, particles, on-screen keyboard and Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { Space, Escape, Q, E }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Keys are down for one frame; a touch begins, moves or stays, and ends for one frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void SetTouch(int fingerId, Vector2 screenPosition)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            if (i < 0) touches.Add(new Touch { fingerId = fingerId, position = screenPosition, phase = TouchPhase.Began });
            else touches[i] = new Touch { fingerId = fingerId, position = screenPosition, phase = touches[i].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved };
        }

        public static void ReleaseTouch(int fingerId)
        {
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            if (i >= 0) touches[i] = new Touch { fingerId = fingerId, position = touches[i].position, phase = TouchPhase.Ended };
        }

        internal static void BeginFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
        internal static void EndFrame()
        {
            down.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Stationary };
        }
        internal static void Clear() { pressed.Clear(); down.Clear(); touches.Clear(); }
    }

    /// <summary>An orthographic camera at the origin, 10 world units tall.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// A fixed Camera attached to no GameObject. Unity returns the first enabled camera tagged
        /// MainCamera, or null.
        /// </summary>
        public static Camera main { get; } = new Camera();
        public float orthographicSize = 5;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            return new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";
        public static int targetFrameRate;
        /// <summary>Set by Quit: the host ends.</summary>
        public static bool QuitRequested { get; internal set; }
        public static void Quit() { QuitRequested = true; Engine.Print("quit", "the application quits"); }
        public static void OpenURL(string url) => Engine.Print("url", url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log", message?.ToString());
        public static void LogError(object message) => Engine.Print("log", "error: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Reads the Resources folder shipped beside the program.</summary>
    public static class Resources
    {
        static string Dir(string path) => Path.Combine(AppContext.BaseDirectory, "Resources", path);

        public static Object Load(string path)
        {
            string file = Dir(path) + ".json";
            // Only a .json file is found, and it always comes back as a TextAsset, whereas Unity
            // loads an asset of any type.
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (!Directory.Exists(Dir(path))) return new T[0];
            // Every file becomes a Sprite named after it, whatever T is, so a T that a Sprite
            // cannot be cast to throws. Unity returns only the assets of type T.
            return Directory.GetFiles(Dir(path)).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal)
                .Select(n => (T)(Object)new Sprite(n)).ToArray();
        }
    }

    /// <summary>Public fields to and from JSON; malformed text throws ArgumentException, as the engine's does.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written and read too here, which Unity's JsonUtility leaves out.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object o) => JsonSerializer.Serialize(o, o.GetType(), options);
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }

    /// <summary>Kept in a file under persistentDataPath, read and written on each call.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, int> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Prints what would sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Print("sound", clip?.name + (loop ? " (loop)" : "")); }
        public void Stop() { isPlaying = false; Engine.Print("sound", "stop " + clip?.name); }
        public void PlayOneShot(AudioClip oneShot) => Engine.Print("sound", oneShot?.name);
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Empty bodies: nothing is emitted, paused or stopped, unlike Unity's particle system.
        /// </summary>
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
    }

    public enum TouchScreenKeyboardType { Default }

    /// <summary>The host's type and cancel commands finish the keyboard opened last.</summary>
    public class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled }
        public static TouchScreenKeyboard Active { get; internal set; }
        public string text;
        public Status status = Status.Visible;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline)
        {
            // The keyboard type, autocorrection and multiline arguments are ignored, and nothing
            // is shown on screen.
            return Active = new TouchScreenKeyboard { text = text };
        }
        public void Finish(string typed) { text = typed; status = Status.Done; }
        public void Cancel() { status = Status.Canceled; }
    }

    /// <summary>Off Android these throw, as the engine's do.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className) { throw new Exception("AndroidJavaObject " + className + " is only available on Android"); }
        public T GetStatic<T>(string fieldName) => default;
        public void Call(string methodName, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Loads the scenes the host registers, at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void Register(string name, Action builder) => Engine.scenes[name] = builder;
        public static void LoadScene(string name)
        {
            if (Engine.scenes.ContainsKey(name)) Engine.pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}
