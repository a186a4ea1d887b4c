/*
 * Checks the levels' GUI by reading the GuiCall records in World.gui after host frames: labels by
 * text, size and colour, buttons by style, textures by name. Menus are driven by host clicks on
 * buttons found with Play.Button, and PlayerPrefs is set first to test what the level-complete
 * window keeps and raises. The last test reads camera matrices and materials instead of the GUI.
 */
using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

public class HudTests
{
    [Fact]
    public void ScoreBumpsAndPauseMenuStopsAndRestartsTime()
    {
        var host = Play.Level(1);
        // Two frames let the HUD draw; after 10 is added, the score is drawn at a font size above
        // 56.
        host.Frames(2);
        Assert.Contains(World.gui, c => c.kind == "label" && c.text == "Score");
        Play.Get<in_game_gui>("Player_sphere").actual_score += 10;
        host.Frames(10);
        Assert.Contains(World.gui, c => c.text == "10" && c.fontSize > 56);
        Input.held.Add(KeyCode.I);
        host.Frames(30);
        Input.held.Remove(KeyCode.I);
        Assert.Contains(World.gui, c => c.text == "50 level_1");

        // Pausing leaves timeScale at 0.00001, not 0, and the menu needs 30 frames before its
        // buttons are checked.
        host.PressDrawnTwice(KeyCode.Escape, Play.Get<in_game_gui>("Player_sphere").OnGUI);
        Assert.Equal(0.00001f, Time.timeScale);
        host.Frames(30);
        Assert.True(Play.Drawn("pause_menu"));
        // Rounded to whole screen pixels.
        Assert.Equal(328, Play.Button("resume").rect.x, 0);
        // The default platform after Application.Reset is WindowsPlayer, which gets no quit
        // button.
        Assert.DoesNotContain(World.gui, c => c.style == "quit");
        // Resuming keeps time stopped for the click's frame; it is back to 1 two frames later.
        host.Click(Play.Button("resume"));
        Assert.Equal(0.00001f, Time.timeScale);
        host.Frames(2);
        Assert.Equal(1, Time.timeScale);
        host.Frames(30);
        Assert.False(Play.Drawn("pause_menu"));

        // P opens the same pause menu as Escape.
        host.Hold(KeyCode.P, 1);
        host.Frames(30);
        host.Click(Play.Button("settings"));
        Assert.True(Play.Get<settings>("Player_sphere").show);
        // Restart reloads level 1 within a frame and time runs at 1 again.
        host.Click(Play.Button("restart"));
        host.Frames(1);
        Assert.Contains("level loaded: 1 level_1", World.events);
        host.Frames(2);
        Assert.Equal(1, Time.timeScale);
        host.Hold(KeyCode.Escape, 1);
        host.Frames(30);
        // Home draws the loading screen a frame later.
        host.Click(Play.Button("home"));
        host.Frames(1);
        Assert.True(Play.Drawn("loading_screen"));
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void PhonesGetAQuitButtonInThePauseMenu()
    {
        // On Android the pause menu offers quit, unlike the desktop run above.
        var host = Play.Level(1, RuntimePlatform.Android);
        host.Frames(160);
        host.Click(900, 300);
        host.Hold(KeyCode.Escape, 1);
        host.Frames(30);
        host.Click(Play.Button("quit"));
        host.Frames(1);
        Assert.True(Play.Drawn("quit_window"));
    }

    [Fact]
    public void ReachingTheEndCountsTheScoreStarsItAndOpensTheNextLevel()
    {
        var host = Play.Level(1);
        PlayerPrefs.SetInt("level_score_1", 1);
        host.Frames(2);
        Play.Get<in_game_gui>("Player_sphere").actual_score = 30;
        Ball.transform.position = new Vector3(47, 0.5f, 0);
        // From x 47, A is held until time leaves 1, at most 100 frames; reaching the end slows it
        // to 0.0001 and turns the HUD off.
        host.HoldUntil(KeyCode.A, () => Time.timeScale != 1, 100);
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.False(Play.Get<in_game_gui>("Player_sphere").enabled);
        host.Frames(2);
        Assert.True(Play.Drawn("level_complete_window"));
        Assert.DoesNotContain(World.gui, c => c.text == "Score");
        // Level 2 is unlocked and level 1's best rises from 1 to 2 while the score is still
        // counting up.
        Assert.Equal(2, PlayerPrefs.GetInt("unlocked_levels"));
        Assert.Equal(2, PlayerPrefs.GetInt("level_score_1"));
        var shown = World.gui.First(c => (c.text ?? "").StartsWith("Score: "));
        Assert.NotEqual("Score: 30", shown.text);
        Assert.Equal(1, World.gui.Count(c => c.texture == "star"));

        // The first press of next finishes the count to Score: 30 with two stars; the second loads
        // level 2 a frame later.
        host.Click(Play.Button("next"));
        Assert.Contains(World.gui, c => c.text == "Score: 30");
        Assert.Equal(2, World.gui.Count(c => c.texture == "star"));
        Assert.Equal(1, Application.loadedLevel);
        host.Click(Play.Button("next"));
        host.Frames(1);
        Assert.Equal(2, Application.loadedLevel);
        // Loading restores time and keeps the stored best.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("level_score_1"));
    }

    [Fact]
    public void BestScoresAndUnlocksAreNeverLowered()
    {
        var host = Play.Level(1);
        PlayerPrefs.SetInt("level_score_1", 3);
        PlayerPrefs.SetInt("unlocked_levels", 5);
        host.Frames(2);
        var complete = Play.Get<lvl_complete>("Player_sphere");
        // Turned on by hand with a score of 0: the stored best of 3 and the 5 unlocked levels
        // stay, and one star is drawn.
        complete.actual_score = 0;
        complete.enabled = true;
        host.Frames(2);
        Assert.Equal(3, PlayerPrefs.GetInt("level_score_1"));
        Assert.Equal(5, PlayerPrefs.GetInt("unlocked_levels"));
        Assert.Single(World.gui.Where(c => c.texture == "star"));
    }

    [Fact]
    public void ScorePopupsAddOrTakeNeverBelowZeroAndNotInTheMenu()
    {
        var host = Play.Level(1);
        host.Frames(2);
        var scores = Play.Get<score_manager>("Player_sphere");
        var gui = Play.Get<in_game_gui>("Player_sphere");
        scores.send_score(Ball.transform.position, 20, true);
        Assert.Equal(20, gui.actual_score);
        host.Frames(1);
        Assert.Contains(World.gui, c => c.text == "+20" && c.color.Equals(Color.green));
        // The popup label widens over the next 40 frames.
        float grown = World.gui.First(c => c.text == "+20").rect.width;
        host.Frames(40);
        Assert.True(World.gui.First(c => c.text == "+20").rect.width > grown);
        // Taking 80 from 20 stops at 0, and the popup shows -80 in red.
        scores.send_score(Ball.transform.position, 80, false);
        Assert.Equal(0, gui.actual_score);
        host.Frames(1);
        Assert.Contains(World.gui, c => c.text == "-80" && c.color.Equals(Color.red));
        host.Frames(150);
        Assert.Null(GameObject.Find("score_popup(Clone)"));

        // Level 0 has no score_manager on the ball.
        Play.Level(0).Frames(2);
        Assert.Null(GameObject.Find("Player_sphere").GetComponent<score_manager>());
    }

    [Fact]
    public void BubblesFollowTheirParentShowLateAndGo()
    {
        var host = Play.Level(1);
        host.Frames(2);
        var comments = Play.Get<comment_system>("Player_sphere");
        var bubble = comments.spawn_comment(Ball.transform, Ball.transform.position, "", 1);
        bubble.down = true;
        bubble.left = true;
        host.Frames(1);
        // With down and left set, the bubble sits at (3.6, -2) from its parent after one frame.
        Assert.Equal(Ball.transform.position + new Vector3(3.6f, -2, 0), bubble.transform.position);
        // Its text line appears late: not after one frame, but by four.
        Assert.Null(GameObject.Find("comment_line_1"));
        host.Frames(3);
        Assert.NotNull(GameObject.Find("comment_line_1"));
        host.Frames(50);
        Assert.False(bubble);

        var parent = new GameObject("bubble_parent");
        // Made with -1, this bubble lasts 100 frames and goes only once its parent is destroyed.
        var other = comments.spawn_comment(parent.transform, Vector3.zero, "", -1);
        host.Frames(100);
        Assert.True(other);
        Object.Destroy(parent);
        host.Frames(2);
        Assert.False(other);
    }

    [Fact]
    public void EasterEggSpeaksOnceAndLabelsTrackTheirObjects()
    {
        var host = Play.Level(1);
        host.Frames(2);
        var label = World.gui.First(c => c.text == "COLLECT THE CUBES").rect;
        // The label is placed from its object's position each frame, so moving the object moves
        // the label's rect.
        GameObject.Find("welcome_label").transform.position += new Vector3(-1, 0, 0);
        host.Frames(1);
        Assert.True(World.gui.First(c => c.text == "COLLECT THE CUBES").rect.x > label.x);

        // At x 38 the egg speaks within 40 frames, is removed and leaves its bubble at (41, 3, 0).
        Ball.transform.position = new Vector3(38, 0.5f, 0);
        host.Frames(40);
        Assert.Equal("HELLO LITTLE", GameObject.Find("comment_line_1").GetComponent<TextMesh>().text);
        Assert.Null(GameObject.Find("easter_egg"));
        Assert.Equal(new Vector3(41, 3, 0), GameObject.Find("comment(Clone)").transform.position);
    }

    [Fact]
    public void ObliqueNearPlaneBillboardTextureAndSignColour()
    {
        var host = Play.Level(1);
        host.Frames(2);
        var cam = Play.Get<Camera>("water_camera");
        Assert.NotSame(cam, Camera.main);
        var water = GameObject.Find("water_surface").transform.position;
        var view = cam.worldToCameraMatrix.MultiplyPoint(water + new Vector3(1, 0, -2));
        var clip = cam.projectionMatrix * new Vector4(view.x, view.y, view.z, 1);
        // In OpenGL clip space z/w is -1 on the near plane; this point on the water surface lands
        // there, so the near plane runs along the water.
        Assert.Equal(-1, clip.z / clip.w, 3);

        var board = GameObject.Find("billboard").renderer.material.mainTexture;
        Assert.Same(IndieEffects.renderTexture, board);
        // 1280 matches the default Screen.width.
        Assert.Equal(1280, board.width);

        var sign = GameObject.Find("sign");
        // The sign turns green with the ball at x 3 and white again at x 8.
        Ball.transform.position = new Vector3(3, 0.5f, 0);
        host.Frames(1);
        Assert.Equal("sign_green", sign.renderer.material.name);
        Ball.transform.position = new Vector3(8, 0.5f, 0);
        host.Frames(1);
        Assert.Equal("sign_white", sign.renderer.material.name);
    }
}
