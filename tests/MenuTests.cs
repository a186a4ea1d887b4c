/*
 * Drives the level 0 main menu through clicks, key holds and frame steps. It checks what the menu
 * draws in World.gui, what it stores in PlayerPrefs and which level it loads. The first test saves
 * progress for level 1 before opening the level tiles, so the lock and star counts depend on those
 * two keys.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuSavesDefaultsShowsTilesAndLoadsAnOpenLevel()
    {
        var host = Play.Level(0);
        host.Frames(2);
        // After two frames the menu has written these keys, and a single unlocked level is why
        // only the first tile opens below.
        Assert.Equal(1, PlayerPrefs.GetInt("unlocked_levels"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound_on"));
        Assert.Equal(1, PlayerPrefs.GetInt("grap_lvl"));
        PlayerPrefs.SetInt("level_score_1", 2);
        PlayerPrefs.SetInt("collected_1", 1);

        host.Click(Play.Button("play"));
        host.Frames(1);
        var windows = World.gui.Where(c => c.texture == "level_window").ToList();
        Assert.Equal(12, windows.Count);
        // Four tiles sit on the row at y 50. With 12 tiles and one unlocked, 11 show a lock, and a
        // stored score of 2 for level 1 gives its 2 stars.
        Assert.Equal(4, windows.Count(w => w.rect.y == 50));
        Assert.Equal(11, World.gui.Count(c => c.texture == "lock"));
        Assert.Equal(2, World.gui.Count(c => c.texture == "star"));
        Assert.True(Play.Drawn("red_cube_mark"));

        // The second tile is locked, so a click inside it leaves level 0 loaded even three frames
        // later.
        host.Click(windows[1].rect.x + 100, windows[1].rect.y + 100);
        host.Frames(3);
        Assert.Equal(0, Application.loadedLevel);

        host.Click(windows[0].rect.x + 100, windows[0].rect.y + 100);
        // The load waits a frame: right after the click level 0 is still current, and the loading
        // screen is drawn as level 1 comes in.
        Assert.Equal(0, Application.loadedLevel);
        host.Frames(1);
        Assert.True(Play.Drawn("loading_screen"));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void BackCreditsAndQuitWindow()
    {
        var host = Play.Level(0);
        host.Frames(2);
        host.Click(Play.Button("play"));
        // Escape on the tile screen returns to the main menu, and the GUI is drawn a second time
        // in the key frame so its handler sees the key event.
        host.PressDrawnTwice(KeyCode.Escape, Play.Get<main_menu>("Main Camera").OnGUI);
        Assert.False(Play.Drawn("lock"));
        Assert.True(Play.Drawn("play"));

        host.Click(Play.Button("info"));
        host.Frames(1);
        Assert.Contains(World.gui, c => c.kind == "label" && c.text.StartsWith("Developed by"));
        host.Click(Play.Button("back"));
        host.Frames(1);

        host.Click(Play.Button("quit"));
        host.Frames(1);
        Assert.True(Play.Drawn("quit_window"));
        Assert.False(Play.Drawn("play"));
        host.Click(Play.Button("no"));
        host.Frames(1);
        Assert.True(Play.Drawn("play"));
        Assert.False(World.quit);

        // Escape opens the quit window, and a second Escape while it is open quits.
        host.Hold(KeyCode.Escape, 1);
        Assert.True(Play.Drawn("quit_window"));
        host.Hold(KeyCode.Escape, 1);
        Assert.True(World.quit);
    }

    [Fact]
    public void WebPlayerHasNoQuitButtonAndItsSlotOpensTheCredits()
    {
        var host = Play.Level(0, RuntimePlatform.WindowsWebPlayer);
        host.Frames(2);
        Assert.False(Play.Drawn("quit"));
        host.Click(Play.Button("info"));
        // On the web player, Escape from the credits must not quit.
        host.Hold(KeyCode.Escape, 1);
        host.Frames(1);
        Assert.False(World.quit);
        host.Click(Play.Button("info"));
        host.Frames(1);
        Assert.Contains(World.gui, c => c.kind == "label" && c.text.StartsWith("Developed by"));
    }
}
