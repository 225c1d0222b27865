// Stand-in for the Unity engine's services (Time, Input, Screen, Debug, PlayerPrefs, Application,
// Camera, GUI) and yield instructions: only the members that the game's scripts call. Unity is not
// rebuilt here; the host (example/) sets the input and runs the frames through EngineLoop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Waits on scaled time.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal const float step = 0.02f;
        public static float timeScale = 1;
        public static double timeAsDouble { get; internal set; }
        public static float deltaTime { get { return step * timeScale; } }
        public static float unscaledDeltaTime { get { return step; } }
        public static float fixedDeltaTime { get { return step; } }
    }

    public static class Input
    {
        /// <summary>Set by the host.</summary>
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine(message ?? "Null");
        }

        public static void LogError(object message)
        {
            if (unityLogger.logEnabled) Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    /// <summary>Kept on disk as Unity does, in a plain file in the working directory: one key=value a line.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";
        static Dictionary<string, int> stored;

        static Dictionary<string, int> values
        {
            get
            {
                if (stored != null) return stored;
                stored = new Dictionary<string, int>();
                if (System.IO.File.Exists(path))
                    foreach (string line in System.IO.File.ReadAllLines(path))
                    {
                        int split = line.LastIndexOf('=');
                        if (split > 0) stored[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
                    }
                return stored;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void Save() { System.IO.File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value)); }

        public static void DeleteAll()
        {
            values.Clear();
            System.IO.File.Delete(path);
        }
    }

    public static class Application
    {
        public static void Quit() { EngineLoop.quit = true; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    /// <summary>An orthographic camera; its transform's position is the centre of the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return EngineLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The text of the last label drawn, kept for the host.</summary>
        public static string lastLabel;

        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
    }
}
