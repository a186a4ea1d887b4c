// Headless stand-in for Unity's static services (UnityEngine): time, input fed by the host, the
// recorded immediate-mode GUI, screen, application, player prefs, quality and debug. Written from
// the scripts' calls; not the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's static services reduced to state the host drives: each Input.BeginFrame turns the
    /// held set into this frame's keys, and GUI calls become GuiCall records in World.gui rather
    /// than pixels, with Button hit-tested against the mouse.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Always 0.02 here, unlike Unity, where it is the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return World.frame; } }
        public static float time { get { return (float)now; } }
        /// <summary>
        /// A fixed step of 0.02 times timeScale, unlike Unity, where deltaTime follows the measured
        /// frame time.
        /// </summary>
        internal static void Advance() { deltaTime = 0.02f * timeScale; now += deltaTime; }
        internal static void Reset() { now = 0; timeScale = 1; deltaTime = 0.02f; }
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>What the host holds this frame: keys, and Mouse0 to Mouse2 for the buttons.</summary>
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        /// <summary>In screen pixels from the bottom left, as Unity gives it.</summary>
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void BeginFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
            if (GetKeyDown(KeyCode.Mouse0)) GUI.pressed.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); now.Clear(); before.Clear();
            touches = new Touch[0]; acceleration = Vector3.zero; mousePosition = Vector3.zero;
        }
    }

    /// <summary>One recorded GUI call: its rect in screen pixels after GUI.matrix.</summary>
    public class GuiCall
    {
        public string kind, text, style, texture;
        public Rect rect;
        public int fontSize;
        public Color color;
        public override string ToString()
        {
            string s = kind + " " + rect;
            if (!string.IsNullOrEmpty(text)) s += " \"" + text + "\"";
            if (kind == "label") s += " size " + fontSize + (color.Equals(Color.white) ? "" : " " + color);
            if (!string.IsNullOrEmpty(style)) s += " style " + style;
            if (texture != null) s += " texture " + texture;
            return s;
        }
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public Font font;
        public GUIStyle(string name) { this.name = name; }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle("label");
    }

    public static class GUI
    {
        static GUISkin defaultSkin = new GUISkin(), current = defaultSkin;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color contentColor = Color.white;
        internal static HashSet<string> pressed = new HashSet<string>();
        public static GUISkin skin { get { return current; } set { current = value ?? defaultSkin; } }

        internal static void Reset() { defaultSkin = new GUISkin(); pressed.Clear(); BeginCall(); }
        internal static void BeginCall() { matrix = Matrix4x4.identity; contentColor = Color.white; current = defaultSkin; }

        internal static Rect ToScreen(Rect r)
        {
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
            return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
        }

        internal static GuiCall Record(string kind, Rect r, string text, GUIStyle style, Texture tex)
        {
            var call = new GuiCall { kind = kind, rect = ToScreen(r), text = text, style = style == null ? null : style.name,
                texture = tex == null ? null : tex.name, fontSize = current.label.fontSize, color = contentColor };
            World.gui.Add(call);
            return call;
        }

        public static void Label(Rect position, string text) { Record("label", position, text, null, null); }
        public static void Box(Rect position, string text) { Record("box", position, text, null, null); }
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            var call = Record("button", position, text, style, null);
            Vector2 m = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            if (!(m.x >= call.rect.x && m.x < call.rect.xMax && m.y >= call.rect.y && m.y < call.rect.yMax)) return false;
            // A click is a press and a release on the same button, so one that appears between the two does not fire.
            string key = call.rect + call.style;
            if (Input.GetKeyDown(KeyCode.Mouse0)) pressed.Add(key);
            return Input.GetMouseButtonUp(0) && pressed.Contains(key);
        }
        public static void DrawTexture(Rect position, Texture image) { Record("texture", position, null, null, image); }
        /// <summary>
        /// scaleMode, alphaBlend and imageAspect are ignored here; Unity uses them to fit and blend
        /// the image.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Record("texture", position, null, null, image);
        }
    }

    public static class GUILayout
    {
        static Rect area;
        static float y;
        public static void BeginArea(Rect screenRect) { area = screenRect; y = 0; }
        public static void EndArea() { }
        public static void Label(string text)
        {
            // Each label takes a fixed 22-pixel row of the full area width, unlike Unity, which
            // sizes it from the style and text.
            GUI.Label(new Rect(area.x, area.y + y, area.width, 22), text);
            y += 22;
        }
    }

    public static class Screen
    {
        public static int width = 1280, height = 800;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static int loadedLevel;
        public static string loadedLevelName = "";
        public static int targetFrameRate = -1;

        /// <summary>
        /// Only stores the index in World.pendingLevel; Unity's LoadLevel loads the scene itself.
        /// </summary>
        public static void LoadLevel(int index) { World.pendingLevel = index; }
        public static void Quit() { World.quit = true; World.events.Add("quit"); }
        public static void ExternalEval(string script) { World.events.Add("external eval: " + script); }
        public static void ExternalCall(string functionName, params object[] args)
        {
            World.events.Add("external call: " + functionName + "(" + string.Join(", ", args) + ")");
        }
        internal static void Reset() { platform = RuntimePlatform.WindowsPlayer; loadedLevel = 0; loadedLevelName = ""; }
    }

    /// <summary>In memory; written to `file` on each change when the host names one.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static string file;

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            // The file is rewritten on every SetInt, unlike Unity, which saves on PlayerPrefs.Save
            // or quit; only ints are kept here.
            if (file != null)
            {
                var lines = new List<string>();
                foreach (var p in ints) lines.Add(p.Key + "=" + p.Value);
                File.WriteAllLines(file, lines);
            }
        }

        /// <summary>Reads the host's file, if it exists, and writes there from now on.</summary>
        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) ints[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }
        internal static void Reset() { ints.Clear(); file = null; }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        /// <summary>
        /// Both draw nothing here; in Unity they draw lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
