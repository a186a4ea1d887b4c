/*
 * Exercises the settings panel from the menu and from the pause menu, the phone controller prompt
 * with its touch and tilt controls, the Kongregate bridge, the menu's music and click sounds, and
 * several helpers that no scene script calls. Clicks land on rectangles recorded in World.gui.
 * On-off options are clicked through the texture currently drawn, so each click flips the state
 * that texture shows. Each setting is checked both in PlayerPrefs and in the engine value it
 * drives, such as AudioListener.volume, the camera projection or QualitySettings. Run feeds tilt
 * values and page messages into the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Returns the last recorded call with that texture.
    /// </summary>
    static GuiCall Tex(string name) { return World.gui.Last(c => c.texture == name); }

    static Rigidbody Ball() { return GameObject.Find("Player_sphere").rigidbody; }

    /// <summary>
    /// Starts level 1 on Android, waits until the controller prompt is drawn at frame 152, and
    /// answers it by clicking the given texture.
    /// </summary>
    static Host PhoneAfterPrompt(string choice)
    {
        var host = Play.Level(1, RuntimePlatform.Android);
        host.Frames(152);
        host.Click(Tex(choice));
        host.Frames(1);
        return host;
    }

    [Fact]
    public void MenuSettingsSlideInToggleEachOptionAndSlideOutWithBack()
    {
        var host = Play.Level(0);
        host.Frames(2);
        var panel = Play.Get<settings>("Player_sphere");
        Assert.False(panel.enabled);
        // The settings button's right edge: its centre lies under the panel's 2D button, which
        // takes the same mouse-up in the frame the panel is switched on.
        host.Click(1250, 70);
        host.Frames(1);
        Assert.True(panel.enabled);
        // The panel slides in from positive x: after one frame its x is between 1 and 499, and 20
        // frames later it rests at 0 with the settings button no longer drawn.
        Assert.InRange(Tex("settings_window").rect.x, 1, 499);
        host.Frames(20);
        Assert.Equal(0, Tex("settings_window").rect.x);
        Assert.False(Play.Drawn("settings"));

        // Clicking the texture drawn for sound on turns sound off, setting both the volume and
        // sound_on to 0. Clicking sound_off sets both back to 1.
        host.Click(Tex("sound_on"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("sound_on"));
        host.Click(Tex("sound_off"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("sound_on"));

        // 2d and 3d switch the main camera's projection and save 2d as 1 or 0.
        host.Click(Tex("2d"));
        Assert.True(Camera.main.orthographic);
        Assert.Equal(1, PlayerPrefs.GetInt("2d"));
        host.Click(Tex("3d"));
        Assert.False(Camera.main.orthographic);
        Assert.Equal(0, PlayerPrefs.GetInt("2d"));

        // On desktop the graphics steps map grap_lvl 0 to quality 2 with LOW, and grap_lvl 1 to
        // quality 3 with HIGH.
        host.Click(Play.Button("graphics_left"));
        Assert.Equal(0, PlayerPrefs.GetInt("grap_lvl"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.True(Play.Drawn("LOW"));
        host.Click(Play.Button("graphics_right"));
        Assert.Equal(1, PlayerPrefs.GetInt("grap_lvl"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.True(Play.Drawn("HIGH"));

        // tilt_off shows tilt as off, so clicking it sets use_acc to 1 and the touch texture then
        // reads off. Clicking that sets use_acc back to 0. Both option clicks sound on the ball's
        // object.
        host.Click(Tex("tilt_off"));
        Assert.Equal(1, PlayerPrefs.GetInt("use_acc"));
        Assert.True(Play.Drawn("touch_off"));
        host.Click(Tex("touch_off"));
        Assert.Equal(0, PlayerPrefs.GetInt("use_acc"));
        Assert.True(Play.Heard("click_3 on Player_sphere"));
        Assert.True(Play.Heard("click_2 on Player_sphere"));

        // Back slides the panel out over 30 frames, then disables it and draws the settings button
        // again.
        host.Click(Play.Button("back"));
        host.Frames(1);
        Assert.InRange(Tex("settings_window").rect.x, 1, 499);
        host.Frames(30);
        Assert.False(panel.enabled);
        Assert.False(Play.Drawn("settings_window"));
        Assert.True(Play.Drawn("settings"));
    }

    [Fact]
    public void PauseMenuSettingsSlideWithThePanelAndMapGraphicsToQualityZeroAndOneOnPhones()
    {
        var host = PhoneAfterPrompt("touch_on");
        // After the touch choice on the phone, the quality level is 0.
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        host.Click(Play.Button("pause"));
        host.Frames(1);
        // The pause panel's settings button starts at negative x and slides to 118 within 25
        // frames.
        Assert.True(Play.Button("settings").rect.x < 0);
        host.Frames(25);
        Assert.Equal(118, Play.Button("settings").rect.x);

        host.Click(Play.Button("settings"));
        host.Frames(20);
        var panel = Play.Get<settings>("Player_sphere");
        // This panel has no back button, and on phones the graphics steps map to quality 1 and 0.
        Assert.Equal(0, Tex("settings_window").rect.x);
        Assert.False(Play.Drawn("back"));
        host.Click(Play.Button("graphics_right"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        host.Click(Play.Button("graphics_left"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());

        // Clicking settings again closes the panel and leaves the game paused.
        host.Click(Play.Button("settings"));
        host.Frames(30);
        Assert.False(panel.enabled);
        Assert.False(Play.Drawn("settings_window"));
        Assert.True(Time.timeScale < 0.001f);
    }

    [Fact]
    public void PhonePromptPausesAfterThreeSecondsThenArrowsMoveTapsJumpAndPowerBoxDashes()
    {
        var host = Play.Level(1, RuntimePlatform.Android);
        host.Frames(2);
        // On Android the low-quality ocean is kept, the high one and the move hint are absent, and
        // the in-game GUI waits for the choice.
        Assert.NotNull(GameObject.Find("ocean_lq"));
        Assert.Null(GameObject.Find("ocean_hq"));
        Assert.Null(GameObject.Find("hint_move"));
        Assert.False(Play.Get<in_game_gui>("Player_sphere").enabled);
        // The prompt is not drawn at frame 148 but is by frame 152, and it pauses time.
        host.Frames(146);
        Assert.False(Play.Drawn("Select controller:"));
        Assert.Equal(1, Time.timeScale);
        host.Frames(4);
        Assert.True(Play.Drawn("Select controller:"));
        Assert.True(Time.timeScale < 0.001f);

        // Choosing touch stores use_acc 0 and resumes time. A frame later the prompt's component
        // is gone and the in-game GUI is on.
        host.Click(Tex("touch_on"));
        Assert.Equal(0, PlayerPrefs.GetInt("use_acc", -1));
        Assert.Equal(1, Time.timeScale);
        host.Frames(1);
        Assert.Null(Play.Get<mobile_controll_ask>("controls_hint"));
        Assert.True(Play.Get<in_game_gui>("Player_sphere").enabled);

        // The left arrow drives toward positive x, like A, and the right arrow toward negative x,
        // held for 20 and 40 frames.
        var left = Tex("left_arrow").rect;
        host.Touch(left.x + 100, left.y + 100, 20);
        Assert.True(Ball().velocity.x > 3);
        var right = Tex("right_arrow").rect;
        host.Touch(right.x + 100, right.y + 100, 40);
        Assert.True(Ball().velocity.x < -3);
        Assert.True(Play.Drawn("left_arrow") && Play.Drawn("right_arrow"));

        // A one-frame touch away from the arrows and the Power box jumps.
        host.Touch(640, 400, 1);
        Assert.True(Ball().velocity.y > 7);

        // Holding the Power box for 10 frames charges the dash at 0.25 time, and lifting it
        // launches the ball faster than 10 on the next frame.
        var power = World.gui.Single(c => c.kind == "box" && c.text == "Power").rect;
        host.Touch(power.x + 75, power.y + 75, 10);
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(Play.Get<power_manager>("Player_sphere").power_up);
        host.Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Get<power_manager>("Player_sphere").power_down);
        Assert.True(Ball().velocity.magnitude > 10);
    }

    [Fact]
    public void TiltPushesByAccelerationWithoutArrowsAndDesktopDropsThePromptForTheHighOcean()
    {
        // With tilt chosen no arrows are drawn but the Power box remains. A tilt of -0.5 pushes
        // toward positive x and 0.5 toward negative x.
        var host = PhoneAfterPrompt("tilt_off");
        Assert.Equal(1, PlayerPrefs.GetInt("use_acc"));
        Assert.False(Play.Drawn("left_arrow"));
        Assert.Contains(World.gui, c => c.kind == "box" && c.text == "Power");
        host.Run("tilt -0.5");
        host.Frames(20);
        Assert.True(Ball().velocity.x > 3);
        host.Run("tilt 0.5");
        host.Frames(40);
        Assert.True(Ball().velocity.x < -3);

        // On the desktop player no prompt appears within 200 frames, the move hint and the
        // high-quality ocean stay, and time runs normally.
        host = Play.Level(1);
        host.Frames(200);
        Assert.Null(Play.Get<mobile_controll_ask>("controls_hint"));
        Assert.NotNull(GameObject.Find("hint_move"));
        Assert.NotNull(GameObject.Find("ocean_hq"));
        Assert.Null(GameObject.Find("ocean_lq"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Play.Drawn("Select controller:") || Play.Drawn("left_arrow"));
    }

    [Fact]
    public void KongregateAsksThePageSignsInShowsTheUserAndSubmitsOnlyWhenSignedIn()
    {
        Kongregate.isKongregate = false; // a static, kept from any earlier run in this process
        var host = Play.Level(0);
        host.Frames(1);
        // The first frame asks the page to load the API, naming OnKongregateAPILoaded as the
        // reply. Until it answers, the bridge shows False and Guest and submits nothing.
        Assert.Contains(World.events, e => e.StartsWith("external eval:") && e.Contains("initAPI('Kongregate', 'OnKongregateAPILoaded')"));
        Assert.True(Play.Drawn("False") && Play.Drawn("Guest"));
        Kongregate.SubmitStatistic("score", 100);
        Assert.DoesNotContain(World.events, e => e.StartsWith("external call"));

        // The reply carries a user id, name and token split by '|'. Once it is loaded, statistics
        // go out as an external call.
        host.Run("send Kongregate OnKongregateAPILoaded 42|name|token");
        host.Frames(1);
        Assert.True(Play.Drawn("True") && Play.Drawn("42") && Play.Drawn("name") && Play.Drawn("token"));
        Kongregate.SubmitStatistic("score", 100);
        Assert.Contains("external call: kongregate.stats.submit(score, 100)", World.events);

        // A later sign-in message replaces all three shown values.
        host.Run("send Kongregate OnKongregateUserSignedIn 7|other|secret");
        host.Frames(1);
        Assert.True(Play.Drawn("7") && Play.Drawn("other") && Play.Drawn("secret"));
        // The static is reset so that later tests in the process start off Kongregate.
        Kongregate.isKongregate = false;
    }

    [Fact]
    public void MenuClicksPlayIdsOneToThreeOnlyAndMusicAlternatesItsTwoClips()
    {
        var host = Play.Level(0);
        // Short clips in place of the scene's 60 s and 45 s ones, before the music starts.
        Play.Get<ambient_music>("ambient_music").ambient_songs = new[] { new AudioClip("song_a", 1), new AudioClip("song_b", 0.5f) };
        // song_a starts on the first frame, song_b follows 49 to 52 frames later, and song_a
        // returns within 24 more, so each gap follows the length of the clip before it.
        host.Frames(1);
        Assert.True(Play.Heard("song_a"));
        World.events.Clear();
        host.Frames(48);
        Assert.Empty(World.events);
        host.Frames(4);
        Assert.True(Play.Heard("song_b"));
        host.Frames(24);
        Assert.True(Play.Heard("song_a"));

        host.Click(Play.Button("play"));
        // The play click uses click_3 and the Escape back uses click_2, both on the menu camera.
        Assert.Contains("sound: click_3 on Main Camera", World.events);
        host.Hold(KeyCode.Escape, 1);
        Assert.Contains("sound: click_2 on Main Camera", World.events);
        World.events.Clear();
        var click = Play.Get<gui_click>("Main Camera");
        // Of ids 0, 1, 4 and -1 only 1 plays a sound; the other three stay silent.
        foreach (var id in new[] { 0, 1, 4, -1 }) click.play_click(id);
        Assert.Equal(new[] { "sound: click_1 on Main Camera" }, World.events);
    }

    [Fact]
    public void UncalledHelpersWorkWhenCalled()
    {
        var host = Play.Level(1);
        host.Frames(30);
        // No script looks up gui_fx, air_lift's coroutine or a bot here: each is built and called.
        var fx = GameObject.Find("Main CameraA").AddComponent<gui_fx>();
        fx.click_sounds = new[] { new AudioClip("fx_1", 0.2f), new AudioClip("fx_2", 0.2f), new AudioClip("fx_3", 0.2f) };
        World.events.Clear();
        // Twelve calls give twelve sounds, each one of the three clips. More than one distinct
        // clip shows that the clip is chosen per call, not fixed.
        for (int i = 0; i < 12; i++) fx.gui_click();
        Assert.Equal(12, World.events.Count);
        Assert.All(World.events, e => Assert.Matches("^sound: fx_[123] on Main CameraA$", e));
        Assert.True(World.events.Distinct().Count() > 1);

        var ball = Ball().transform;
        var agent = new GameObject("agent");
        agent.transform.position = new Vector3(-4, 3, 0);
        var body = agent.AddComponent<Rigidbody>();
        body.useGravity = false;
        var ai = agent.AddComponent<ai_agent>();
        ai.target = ball;
        ai.physics_follow = true;
        // Following under physics, the agent moves at speed 3 toward the ball.
        host.Frames(2);
        var follow = body.velocity;
        Assert.Equal(3, follow.magnitude, 3);
        Assert.True(Vector3.Dot(follow, ball.position - agent.transform.position) > 0);
        // A push of 250 upward leaves its vertical speed 5 above the follow value 95 frames later.
        // 10 frames after that it is back to speed 3 toward the ball.
        ai.add_force(Vector3.up, 250);
        host.Frames(95);
        Assert.Equal(follow.y + 5, body.velocity.y, 3);
        host.Frames(10);
        Assert.Equal(3, body.velocity.magnitude, 3);
        Assert.True(Vector3.Dot(body.velocity, ball.position - agent.transform.position) > 0);

        var player = ball.GetComponent<player_move>();
        var lift = new GameObject("air_lift").AddComponent<air_lift>();
        lift.StartCoroutine(lift.player_jump_co());
        // In each of two periods the coroutine leaves grounded false for 147 frames, then within 4
        // more sets it and clears air_jumped.
        for (int period = 0; period < 2; period++)
        {
            player.grounded = false;
            player.air_jumped = true;
            host.Frames(147);
            Assert.False(player.grounded);
            host.Frames(4);
            Assert.True(player.grounded);
            Assert.False(player.air_jumped);
        }

        Screen.width = 1920;
        Screen.height = 1200;
        // At 1920 by 1200 the rect scales by 1.5: 640, 400, 128 and 80 become 960, 600, 192 and
        // 120.
        var r = my_static.ResizeGUI(new Rect(640, 400, 128, 80));
        Assert.Equal(new[] { 960f, 600f, 192f, 120f }, new[] { r.x, r.y, r.width, r.height });
        // rect_contains flips the point's y against the screen height. A y of 550 becomes 650,
        // inside 600 to 720, while a y of 650 becomes 550 and misses. An x of 960, on the left
        // edge, counts as outside, as does 1200, past the right edge at 1152.
        Assert.True(my_static.rect_contains(r, new Vector2(1000, 1200 - 650)));
        Assert.False(my_static.rect_contains(r, new Vector2(1000, 650)));
        Assert.False(my_static.rect_contains(r, new Vector2(960, 1200 - 650)));
        Assert.False(my_static.rect_contains(r, new Vector2(1200, 1200 - 650)));
    }
}
