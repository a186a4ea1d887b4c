// The host's part that Unity plays: it loads a scene on the UnityEngine stand-in, feeds typed
// input to it frame by frame, and prints what the screen and the world show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Host
{
    readonly TextWriter output;
    bool showHeld; // hold and touch print the screen on the last held frame, before the release

    public Host(int level, RuntimePlatform platform, string prefsFile, TextWriter output)
    {
        this.output = output;
        World.Reset();
        Scenes.Register();
        Application.platform = platform;
        if (prefsFile != null) PlayerPrefs.Load(prefsFile);
        World.LoadLevel(level);
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n && !World.quit; i++) World.Step();
    }

    /// <summary>Holds keys for n frames, then one frame with them released.</summary>
    public void Hold(KeyCode key, int n, params KeyCode[] more)
    {
        Input.held.Add(key);
        Input.held.UnionWith(more);
        Frames(n);
        if (showHeld) output.Write(Show());
        Input.held.Remove(key);
        Input.held.ExceptWith(more);
        Frames(1);
    }

    /// <summary>A left click at a screen pixel counted from the top left: down one frame, up the next.</summary>
    public void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, Screen.height - y, 0);
        Hold(KeyCode.Mouse0, 1);
    }

    /// <summary>One finger at a pixel from the top left for n frames (Began, Stationary…), then Ended.</summary>
    public void Touch(float x, float y, int n)
    {
        var position = new Vector2(x, Screen.height - y);
        for (int i = 0; i <= n && !World.quit; i++)
        {
            var phase = i == 0 ? TouchPhase.Began : i < n ? TouchPhase.Stationary : TouchPhase.Ended;
            if (i == n && showHeld) output.Write(Show());
            Input.touches = new[] { new UnityEngine.Touch { position = position, phase = phase } };
            World.Step();
        }
        Input.touches = new UnityEngine.Touch[0];
    }

    public void Run(string line)
    {
        var w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        showHeld = (w[0] == "hold" || w[0] == "touch") && line.Trim().EndsWith(" show");
        try
        {
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); break;
                case "hold":
                    var keys = w[1].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
                    Hold(keys[0], int.Parse(w[2]), keys.Skip(1).ToArray());
                    break;
                case "press": Hold(Enum.Parse<KeyCode>(w[1]), 1); break;
                case "click": Click(Num(w[1]), Num(w[2])); break;
                case "touch": Touch(Num(w[1]), Num(w[2]), int.Parse(w[3].Split(' ')[0])); break;
                case "tilt": Input.acceleration = new Vector3(Num(w[1]), 0, 0); break;
                case "send": GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
                case "show": output.Write(Show()); break;
                default: output.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            output.WriteLine("cannot run: " + line);
        }
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The last frame's GUI calls, the visible world, what happened since the last show, and the state.</summary>
    public string Show()
    {
        var s = new StringWriter();
        s.WriteLine("screen:");
        foreach (var call in World.gui) s.WriteLine("  " + call);
        s.WriteLine("world:");
        foreach (var go in World.Objects.Where(o => o.activeInHierarchy))
        {
            var r = go.renderer;
            var text = go.GetComponent<TextMesh>();
            var light = go.light;
            if ((r == null || !r.enabled) && text == null && light == null) continue;
            var line = "  " + go.name + " " + go.transform.position;
            if (r != null && r.enabled && r.material != null) line += " material " + r.material.name;
            if (r is LineRenderer) line += " line " + string.Join(" to ", ((LineRenderer)r).positions);
            if (text != null) line += " text \"" + text.text + "\"";
            if (light != null) line += " light " + light.color;
            s.WriteLine(line);
        }
        s.WriteLine("happened:");
        foreach (var e in World.events) s.WriteLine("  " + e);
        World.events.Clear();
        s.WriteLine(string.Format(CultureInfo.InvariantCulture, "time scale {0}, quality {1}, level {2} {3}, frame {4}",
            Time.timeScale, QualitySettings.GetQualityLevel(), Application.loadedLevel, Application.loadedLevelName, World.frame));
        return s.ToString();
    }
}
