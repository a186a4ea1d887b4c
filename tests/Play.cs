// Helpers for the tests: each test builds a scene through the example's Host, as the game starts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static Host Level(int level, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
    {
        return new Host(level, platform, null, new StringWriter());
    }

    public static GameObject Ball { get { return GameObject.Find("Player_sphere"); } }

    /// <summary>Runs frames until done, at most max; returns the frames run.</summary>
    public static int Until(this Host host, Func<bool> done, int max)
    {
        int n = 0;
        for (; n < max && !done(); n++) host.Frames(1);
        Xunit.Assert.True(done(), "not within " + max + " frames");
        return n;
    }

    /// <summary>Holds a key until done, at most max frames.</summary>
    public static void HoldUntil(this Host host, KeyCode key, Func<bool> done, int max = 600)
    {
        Input.held.Add(key);
        try { host.Until(done, max); }
        finally { Input.held.Remove(key); }
    }

    /// <summary>A key pressed in a frame whose GUI is drawn once more, as Unity draws it once an event.</summary>
    public static void PressDrawnTwice(this Host host, KeyCode key, Action onGui)
    {
        Input.held.Add(key);
        host.Frames(1);
        onGui();
        Input.held.Remove(key);
        host.Frames(1);
    }

    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    public static bool Drawn(string name)
    {
        return World.gui.Any(c => c.texture == name || c.style == name || c.text == name);
    }

    public static GuiCall Button(string style) { return World.gui.First(c => c.kind == "button" && c.style == style); }

    public static void Click(this Host host, GuiCall call)
    {
        host.Click(call.rect.x + call.rect.width / 2, call.rect.y + call.rect.height / 2);
    }

    public static bool Heard(string clip) { return World.events.Any(e => e.StartsWith("sound: " + clip)); }
}
