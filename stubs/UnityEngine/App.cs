// Stand-in for the Unity engine: time, input, application, logging, PlayerPrefs, WWW and device info.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// This follows the frame clock, so it grows only when the host runs a frame. In Unity,
        /// realtimeSinceStartup is wall-clock time that keeps running between frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;

        /// <summary>
        /// Unity caps deltaTime at Time.maximumDeltaTime, but no cap applies here, so one long
        /// frame passes its full length into deltaTime and time.
        /// </summary>
        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds; unscaledTime += seconds;
            deltaTime = seconds * timeScale; time += deltaTime;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host call: a finger goes down (Began) or up (Ended) in mid screen for the next frame.</summary>
        public static void SetTouch(bool down)
        {
            touches.Clear();
            touches.Add(new Touch { fingerId = 0, position = new Vector2(Screen.width / 2, Screen.height / 2), phase = down ? TouchPhase.Began : TouchPhase.Ended });
        }

        /// <summary>Host call: the system cancels the finger, as for an incoming call.</summary>
        public static void CancelTouch()
        {
            for (int i = 0; i < touches.Count; i++) { var t = touches[i]; t.phase = TouchPhase.Canceled; touches[i] = t; }
        }

        internal static void EndFrame()
        {
            for (int i = touches.Count - 1; i >= 0; i--)
                if (touches[i].phase >= TouchPhase.Ended) touches.RemoveAt(i);
                else { var t = touches[i]; t.phase = TouchPhase.Stationary; touches[i] = t; }
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        /// <summary>
        /// Always LinuxPlayer here, whereas Unity reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".rushway");
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
    }

    public static class Debug
    {
        static void Write(object message, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            // The stack trace given to the callback is always empty here, while Unity fills it in.
            Application.logCallback?.Invoke(text, string.Empty, type);
        }
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception e) => Write(e, LogType.Exception);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args), LogType.Log);
    }

    /// <summary>Kept in memory; written to PlayerPrefs.json under persistentDataPath on Save.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints and strings live in separate maps, so one key can hold both. Unity keeps a single
        /// value per key and also writes prefs to disk on quit, which this class does not do by
        /// itself.
        /// </summary>
        class Store { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
        static Store store;
        static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S
        {
            get
            {
                if (store != null && loadedFrom == Application.persistentDataPath) return store;
                loadedFrom = Application.persistentDataPath;
                store = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File)) : new Store();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => S.ints[key] = value;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => S.strings[key] = value;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(S));
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>A real HTTP GET or form POST; file:// URLs read the disk.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        public bool isDone => task.IsCompleted;
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get; private set; }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form) { task = Fetch(url, form); }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    var path = url.Substring(7);
                    while (path.StartsWith("//")) path = path.Substring(1);
                    bytes = await System.IO.File.ReadAllBytesAsync(path);
                    return;
                }
                var reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                bytes = await reply.Content.ReadAsByteArrayAsync();
                if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        public void Dispose() { }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed defaults that can be set here; in Unity they are read-only and give the
        /// real screen size.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public static class SystemInfo
    {
        public static string deviceModel => RuntimeInformation.OSArchitecture + " PC";
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string deviceUniqueIdentifier => Environment.MachineName + "-" + Environment.UserName;
        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVendor => "None";
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "NullGfxDevice";
        public static string operatingSystem => RuntimeInformation.OSDescription;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20);
        public static int graphicsMemorySize => 0;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static bool supportsShadows => true;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class TextAsset : Object { public string text { get; internal set; } }

    /// <summary>Loads text assets from the Resources folder beside the program.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only .txt files are found, and any T other than TextAsset or Object gives null.
            // Unity loads every asset type, and text assets from other extensions too.
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } as T : null;
        }
    }
}
