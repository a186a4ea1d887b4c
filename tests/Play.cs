// Helpers for the tests: each test builds a scene through the example's Host, as the game starts.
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
