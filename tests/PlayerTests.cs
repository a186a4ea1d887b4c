/*
 * Plays level 1 with held keys and frame steps to check the ball's movement, jumps, camera,
 * shadow, scoring, death and respawn, dash, power wheel and cloak. Each test reads state directly
 * from the scene's components and reads sounds from World.events. Input.held is set by hand where
 * a key must stay down across several checks, and Hold is used where a key is pressed for a set
 * number of frames.
 */
using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MovingJumpingAndTheFollowingCamera()
    {
        var host = Play.Level(1);
        host.Frames(5);
        var cam = GameObject.Find("Main CameraA").transform;
        Input.held.Add(KeyCode.A);
        // 100 frames of A bring the ball to its top speed, between 7 and 7.2 along positive x. The
        // walk flag is set only while the key is down.
        host.Frames(100);
        Assert.True(Play.Get<Animator>("Player_sphere").GetBool("walk"));
        Assert.InRange(Ball.rigidbody.velocity.x, 7, 7.2f);
        Input.held.Remove(KeyCode.A);
        host.Frames(1);
        Assert.False(Play.Get<Animator>("Player_sphere").GetBool("walk"));
        // The camera trails the ball in x and faces it with a yaw within about 4 degrees of 180.
        Assert.InRange(cam.position.x, 1, Ball.transform.position.x);
        Assert.InRange(cam.eulerAngles.y, 175.99f, 184.01f);

        // 30 frames of D brake the ball to between 0.5 and 1.5 without reversing it.
        host.Hold(KeyCode.D, 30);
        Assert.InRange(Ball.rigidbody.velocity.x, 0.5f, 1.5f);

        // The ground jump gives 7 to 8.5 upward and one air jump gives 8.5 to 9. A third press in
        // the air adds nothing, so vertical speed keeps falling.
        host.Hold(KeyCode.Space, 1);
        Assert.InRange(Ball.rigidbody.velocity.y, 7, 8.5f);
        host.Frames(10);
        host.Hold(KeyCode.Space, 1);
        Assert.InRange(Ball.rigidbody.velocity.y, 8.5f, 9);
        host.Frames(10);
        float falling = Ball.rigidbody.velocity.y;
        host.Hold(KeyCode.Space, 1);
        Assert.True(Ball.rigidbody.velocity.y < falling);
        // After landing, the ball rests at y 0.5 and can jump from the ground again.
        host.Frames(120);
        Assert.Equal(0.5f, Ball.transform.position.y, 1);
        host.Hold(KeyCode.Space, 1);
        Assert.True(Ball.rigidbody.velocity.y > 7);

        // In orthographic view the camera yaw is held at exactly 180.
        Camera.main.orthographic = true;
        host.Frames(1);
        Assert.Equal(180, cam.eulerAngles.y, 3);
    }

    [Fact]
    public void BlobShadowShowsOnLowGraphicsOnly()
    {
        var host = Play.Level(1);
        host.Frames(2);
        var shadow = GameObject.Find("blob_shadow");
        Assert.True(shadow.renderer.enabled);
        // The shadow sits at y 0.1, and setting grap_lvl to 1 hides it on the next frame.
        Assert.Equal(0.1f, shadow.transform.position.y, 2);
        PlayerPrefs.SetInt("grap_lvl", 1);
        host.Frames(1);
        Assert.False(shadow.renderer.enabled);
    }

    [Fact]
    public void CollectingCubesScoresAndTheMagnetPullsItsCube()
    {
        var host = Play.Level(1);
        var gui = Play.Get<in_game_gui>("Player_sphere");
        // The score reaches 30 by x 7.5 and 55 by x 9.5. The magnet's cube brings it to 65 before
        // the ball passes x 12, and it reaches 95 by x 14.5. That makes six pick sounds, sets
        // collected_1 and leaves a popup giving 30.
        host.HoldUntil(KeyCode.A, () => Ball.transform.position.x > 7.5f);
        Assert.Equal(30, gui.actual_score);
        host.HoldUntil(KeyCode.A, () => Ball.transform.position.x > 9.5f);
        Assert.Equal(55, gui.actual_score);
        host.HoldUntil(KeyCode.A, () => gui.actual_score == 65, 100);
        Assert.InRange(Ball.transform.position.x, 9.5f, 12);
        host.HoldUntil(KeyCode.A, () => Ball.transform.position.x > 14.5f);
        Assert.Equal(95, gui.actual_score);
        Assert.Equal(1, PlayerPrefs.GetInt("collected_1"));
        var popup = Play.Get<one_score>("score_popup(Clone)");
        Assert.True(popup.give);
        Assert.Equal("30", popup.text);
        Assert.Equal(6, World.events.Count(e => e.StartsWith("sound: pick_cube")));
    }

    [Fact]
    public void FallingInTheWaterKillsAndRespawnsAtTheCheckpoint()
    {
        var host = Play.Level(1);
        var player = Play.Get<player_move>("Player_sphere");
        var gui = Play.Get<in_game_gui>("Player_sphere");
        host.HoldUntil(KeyCode.A, () => Ball.transform.position.x > 19);
        // Passing x 19 turns the first checkpoint laser and its light green and shows one check
        // icon, while the second laser stays red.
        var lasers = World.Objects.Where(o => o.name == "checkpoint_laser").ToList();
        Assert.Equal("laser_green", lasers[0].renderer.material.name);
        Assert.Equal("laser_red", lasers[1].renderer.material.name);
        Assert.Equal(Color.green, GameObject.FindGameObjectsWithTag("checkpoint_light")[0].light.color);
        Assert.Single(World.Objects.Where(o => o.name == "check_icon(Clone)"));
        int score = gui.actual_score;

        // Falling into the water stops the camera following, and by then the ball's speed is below
        // 1. Death comes 45 to 55 frames later and hides the ball.
        host.HoldUntil(KeyCode.A, () => !Play.Get<camera_follow>("Main CameraA").enabled, 200);
        Assert.True(Ball.rigidbody.velocity.magnitude < 1);
        host.Frames(45);
        Assert.False(player.dead);
        host.Frames(10);
        Assert.True(player.dead);
        Assert.False(Ball.renderer.enabled);
        // Within 100 frames the ball respawns at x 18 with health 100, 80 points fewer, and the
        // check icon gone.
        host.Frames(100);
        Assert.False(player.dead);
        Assert.Equal(18, Ball.transform.position.x, 1);
        Assert.Equal(100, player.player_health);
        Assert.Equal(score - 80, gui.actual_score);
        Assert.Empty(World.Objects.Where(o => o.name == "check_icon(Clone)"));
    }

    [Fact]
    public void HealthBelowOneKillsLeavingPiecesThatDissolveOrVanish()
    {
        var host = Play.Level(1);
        host.Hold(KeyCode.A, 20);
        var speed = Ball.rigidbody.velocity;
        // Health 0 kills on the next frame, and the first piece of the dead sphere starts with the
        // ball's exact x velocity.
        Play.Get<player_move>("Player_sphere").player_health = 0;
        host.Frames(1);
        var pieces = GameObject.Find("dead_sphere(Clone)");
        Assert.True(Play.Get<player_move>("Player_sphere").dead);
        Assert.Equal(speed.x, pieces.GetComponentsInChildren(typeof(Rigidbody)).Cast<Rigidbody>().First().velocity.x, 0);
        Assert.True(Play.Heard("death"));
        // These pieces are gone 255 frames later. With grap_lvl set to 1, a second death leaves
        // pieces that are still there 300 frames on, with _SliceAmount between 0.1 and 0.8.
        host.Frames(255);
        Assert.Null(GameObject.Find("dead_sphere(Clone)"));

        PlayerPrefs.SetInt("grap_lvl", 1);
        Play.Get<player_move>("Player_sphere").player_health = 0;
        host.Frames(300);
        var piece = GameObject.Find("dead_sphere(Clone)").GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().First();
        Assert.InRange(piece.material.GetFloat("_SliceAmount"), 0.1f, 0.8f);
    }

    [Fact]
    public void DashChargesInSlowMotionThenLaunches()
    {
        var host = Play.Level(1);
        host.Frames(5);
        var attack = Play.Get<attack_script>("Player_sphere");
        // Holding F slows time to 0.25, shows the aim and stops the ball. Releasing it restores
        // time and launches the ball at speed 18, within 5 degrees of the aim, with chardge_level
        // 1.1.
        Input.held.Add(KeyCode.F);
        host.Frames(30);
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(GameObject.Find("aim").activeInHierarchy);
        Assert.Equal(Vector3.zero, Ball.rigidbody.velocity);
        var aim = GameObject.Find("aim").transform.position - Ball.transform.position;
        Input.held.Remove(KeyCode.F);
        host.Frames(1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(18, Ball.rigidbody.velocity.magnitude, 1);
        Assert.True(Vector3.Angle(aim, Ball.rigidbody.velocity) < 5);
        Assert.Equal(1.1f, attack.chardge_level, 2);
        host.Frames(3);
        // Three frames later the ball is still faster than 9.
        Assert.True(Ball.rigidbody.velocity.magnitude > 9);

        // After 100 more frames, a 20-frame hold of F starts no charge: time stays at 1 and
        // prep_attack is off.
        host.Frames(100);
        host.Hold(KeyCode.F, 20);
        Assert.Equal(1, Time.timeScale);
        Assert.False(attack.prep_attack);
    }

    [Fact]
    public void PowerWheelSlowsTimeZoomsAndPicksAPower()
    {
        var host = Play.Level(1);
        host.Frames(5);
        var powers = Play.Get<power_manager>("Player_sphere");
        Input.held.Add(KeyCode.X);
        // After 40 frames of X the wheel is on, time runs below 0.01 of normal, and the view
        // narrows from 60 to about 40. Two attack icons, the cloak icon and the selection mark are
        // drawn.
        host.Frames(40);
        Assert.True(powers.power_wheel_on);
        Assert.True(Time.timeScale < 0.01f);
        Assert.InRange(Camera.main.fieldOfView, 40, 41);
        Assert.Equal(2, World.gui.Count(c => c.texture == "attack_icon"));
        Assert.True(Play.Drawn("cloak_icon") && Play.Drawn("selected_icon"));
        // W picks the cloak as power 1, switching its object on and the attack's off, and Alpha1
        // returns to power 0.
        host.Hold(KeyCode.W, 1);
        Assert.Equal(1, powers.selected_power);
        Assert.True(powers.cloak_power.activeSelf);
        Assert.False(powers.attack_power.activeSelf);
        host.Hold(KeyCode.Alpha1, 1);
        Assert.Equal(0, powers.selected_power);
        Input.held.Remove(KeyCode.X);
        host.Frames(1);
        Assert.False(powers.power_wheel_on);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(60, Camera.main.fieldOfView);
    }

    [Fact]
    public void CloakSwapsTheMaterialUntilItsGaugeIsFull()
    {
        var host = Play.Level(1);
        host.Frames(5);
        // X held together with W for one frame selects the cloak, then F switches it on and swaps
        // the ball's material.
        host.Hold(KeyCode.X, 1, KeyCode.W);
        host.Hold(KeyCode.F, 1);
        var cloak = Play.Get<cloak_script>("Player_sphere");
        Assert.True(cloak.cloak_active);
        Assert.Equal("cloak", Ball.renderer.material.name);
        // The cloak is still on after 300 frames and off 100 frames later, with the ball material
        // restored.
        host.Frames(300);
        Assert.True(cloak.cloak_active);
        host.Frames(100);
        Assert.False(cloak.cloak_active);
        Assert.Equal("ball", Ball.renderer.material.name);
    }

    [Fact]
    public void LandingPlaysABump()
    {
        var host = Play.Level(1);
        host.Frames(5);
        // Events are cleared first, so only sounds from this jump and its landing count.
        World.events.Clear();
        host.Hold(KeyCode.Space, 1);
        host.Frames(100);
        Assert.True(Play.Heard("bump_"));
    }
}
