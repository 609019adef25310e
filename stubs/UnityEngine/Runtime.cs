// Stand-in for Unity's input, screen, camera, log, application, PlayerPrefs, screenshots, Resources and plain components.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape, RightArrow, S }

    public struct Touch { public Vector2 position; }

    /// <summary>The host sets what is pressed; presses and releases last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool held, pressed, released;
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void SetMouse(Vector3 position) => mousePosition = position;
        public static void SetButton(bool down) { if (down != held) { pressed = down; released = !down; } held = down; }
        public static void SetTouches(params Vector2[] points) => touches = points.Select(p => new Touch { position = p }).ToArray();
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// Only button 0 is modelled. Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;

        internal static void EndFrame() { keys.Clear(); pressed = released = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values. Unity reports the actual display's width, height and dpi.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 320;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * Screen.width / Screen.height;
            var local = new Vector3((pixel.x / Screen.width * 2 - 1) * w, (pixel.y / Screen.height * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// The context object is ignored here. Unity logs a warning that links to that object.
        /// </summary>
        public static void LogWarning(object message, Object context) => Log("Warning: " + message);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; }

        /// <summary>OnApplicationQuit to every behaviour, then the loop stops.</summary>
        public static void Quit()
        {
            foreach (var b in Engine.Behaviours.ToList()) Engine.Call(b, "OnApplicationQuit");
            isPlaying = false;
        }

        /// <summary>
        /// This only logs. Unity opens the address in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Kept in one file, read on first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        public static string Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ragdoll", "prefs.txt");
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(Path))
                    foreach (var line in File.ReadAllLines(Path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        /// <summary>
        /// Nothing reaches the file until Save is called. Unity also writes PlayerPrefs on its own
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
            File.WriteAllLines(Path, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>No renderer: the screenshot is a blank PNG of the screen's size.</summary>
    public static class ScreenCapture
    {
        /// <summary>
        /// The file is written at once. Unity captures the rendered frame at the end of the current
        /// frame.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + Screen.width * 3];
                for (int i = 1; i < row.Length; i++) row[i] = 255;
                for (int y = 0; y < Screen.height; y++) z.Write(row);
            }
            var header = new byte[13];
            WriteInt(header, 0, Screen.width);
            WriteInt(header, 4, Screen.height);
            header[8] = 8; header[9] = 2;
            using var file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
            Debug.Log("Screenshot " + filename);
        }

        static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = type.Select(c => (byte)c).Concat(data).ToArray();
            var n = new byte[4];
            WriteInt(n, 0, data.Length);
            s.Write(n);
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteInt(n, 0, (int)~crc);
            s.Write(n);
        }
    }

    /// <summary>The host hands assets in by path; they are outside the scene.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Add(string path, Object asset)
        {
            asset.name = path.Split('/').Last();
            assets[path] = asset;
            if (asset is GameObject go) Engine.MakeAsset(go);
        }

        public static Object Load(string path) => assets.TryGetValue(path, out var a) ? a : null;
        public static Object Load(string path, Type type) => Load(path) is Object a && type.IsInstanceOfType(a) ? a : null;
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object[] LoadAll(string folder, Type type) => assets
            .Where(p => p.Key.StartsWith(folder + "/") && !p.Key.Substring(folder.Length + 1).Contains('/') && type.IsInstanceOfType(p.Value))
            .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value).ToArray();
    }

    /// <summary>Plays for the length the scene sets; the clip's keys are not applied.</summary>
    public class Animation : Behaviour
    {
        public float length = 1;
        float end = -1;
        public bool isPlaying => Time.time < end;
        public void Play() => end = Time.time + length;
        public void Stop() => end = -1;
    }

    public class Animator : Behaviour { }
    public class AudioClip : Object { }
    /// <summary>
    /// No sound plays, unlike Unity.
    /// </summary>
    public class AudioSource : Behaviour { public void PlayOneShot(AudioClip clip) { } }
    public class Material : Object { public Color color = Color.white; }
    public class MeshRenderer : Component { public Material sharedMaterial; }
    public class Font : Object { }
    public class Sprite : Object { }

    public class ParticleSystem : Component
    {
        public float emissionRate;
        public Color startColor = Color.white;
    }

    /// <summary>No renderer: the host's screen command runs OnGUI, which prints what it would draw.</summary>
    public static class GUILayout
    {
        static string clicked;
        public static void Click(string text) => clicked = text;
        public static void Label(string text) => Debug.Log(text);
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }

        public static bool Button(string text)
        {
            Debug.Log("[" + text + "]");
            if (clicked != text) return false;
            clicked = null;
            return true;
        }
    }
}
