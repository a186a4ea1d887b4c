// The turret hall (levels 4 and 9): the floor turret, turret v2, their bullets and the cloak.
using System;
using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

/// <summary>
/// Every test loads level 4 through Play.Level and steps frames with the Host. The static helpers
/// read scene state fresh on each call, so Until and HoldUntil conditions see the current frame.
/// </summary>
public class TurretTests
{
    static float X { get { return Ball.transform.position.x; } }
    static int Health { get { return Ball.GetComponent<player_move>().player_health; } }
    /// <summary>
    /// The ring material name is the floor turret state the tests check: green when calm, orange
    /// once it has spotted the ball, red once it fires.
    /// </summary>
    static string Ring { get { return GameObject.Find("floor_turret_ring").renderer.material.name; } }
    static string Lasers { get { return GameObject.Find("turret_v2_laser").renderer.material.name; } }
    /// <summary>
    /// Bullets are matched by the clone name "bullet(Clone)", so bullets instantiated from the
    /// prefab in a test are counted too. With none alive, the array is empty.
    /// </summary>
    static bullet_script[] Bullets { get { return World.Objects.Where(o => o.name == "bullet(Clone)").Select(o => o.GetComponent<bullet_script>()).ToArray(); } }

    /// <summary>
    /// Joins the trimmed text of every comment_line object with single spaces and drops blank
    /// lines, so a remark spread over several lines can be compared as one whole phrase.
    /// </summary>
    static string Remark()
    {
        var lines = World.Objects.Where(o => o.name.StartsWith("comment_line")).Select(o => o.GetComponent<TextMesh>().text.Trim());
        return string.Join(" ", lines.Where(t => t != ""));
    }

    /// <summary>
    /// A one-frame Hold of A that also passes Space, used to leave the floor while moving toward
    /// larger x, as the turret-crossing steps need.
    /// </summary>
    static void Jump(Host host) { host.Hold(KeyCode.A, 1, KeyCode.Space); }

    /// <summary>
    /// The tests rest the ball at y 0.5, so anything at or above 0.51 counts as airborne.
    /// </summary>
    static bool Grounded { get { return Ball.transform.position.y < 0.51f; } }

    [Fact]
    public void FloorTurretSweepsSpotsTracksAndFiresOnTheRaysTargetThenCalmsOutOfRange()
    {
        var host = Play.Level(4);
        var angle = GameObject.Find("floor_turret").GetComponent<Animator>();
        host.Frames(50);
        // After 50 frames with the ball out of sight, angle_mec must lie between -31 and -29,
        // which shows the idle sweep is running.
        Assert.InRange(angle.GetFloat("angle_mec"), -31, -29);

        host.Hold(KeyCode.A, 40);
        host.Until(() => Ring == "ring_orange", 30);
        // Spotting must happen with the ball between x 7 and 8.3, which pins where the turret's
        // sight begins.
        Assert.InRange(X, 7, 8.3f);
        // Waiting for the ball to nearly stop means the orange-to-red delay measures the turret
        // and not the ball rolling in or out of view.
        host.Until(() => Ball.rigidbody.velocity.magnitude < 0.3f, 20);
        float seen = Time.time;
        host.Until(() => Ring == "ring_red", 150);
        Assert.InRange(Time.time - seen, 2.1f, 2.5f);
        var guns = GameObject.Find("floor_turret_guns").transform.position;
        // This is the expected aim from the guns to the ball, in degrees. For example, guns 1 unit
        // above and 1 unit left of the ball give atan2(-1, 1) = -45°, so toward is 225.
        float toward = 180 - Mathf.Atan2(guns.x - X, guns.y - Ball.transform.position.y) * Mathf.Rad2Deg;
        Assert.InRange(angle.GetFloat("angle_mec"), toward - 1, toward + 1);

        // The ray meets the block first: the bullets fly in its direction and break it.
        host.Until(() => Bullets.Length == 2, 5);
        // The first pair of bullets carries no target transform and flies by direction. That is
        // how a shot at the block is told apart from a homing shot.
        Assert.True(Bullets.All(b => b.directional && b.target == null));
        Assert.True(Play.Heard("floor_turret_shoot"));
        host.Until(() => GameObject.Find("wall_block") == null, 15);
        Assert.NotNull(GameObject.Find("block_debris(Clone)"));
        // Then the ball: the next bullets chase it.
        host.Until(() => Bullets.Any(b => b.target == Ball.transform), 15);
        host.Until(() => Health < 100, 15);
        // Until stops on the first frame health drops, so 84 is the value after that single drop.
        Assert.Equal(84, Health);

        // Over the turret and turret v2, out beyond 40 units, and back: the turret has calmed,
        // well before losing sight for 10 s would have calmed it.
        float left = Time.time;
        Jump(host);
        host.HoldUntil(KeyCode.A, () => X > 28.5f, 200);
        Jump(host);
        host.HoldUntil(KeyCode.A, () => X > 52.5f, 200);
        // At x 52.5 the ring is still red, so the calming below comes from going farther out.
        Assert.Equal("ring_red", Ring);
        float farthest = 0;
        // The assignment inside the lambda records the farthest x on each frame. The hold ends
        // only once the ball has passed 54 and then come back below it.
        host.HoldUntil(KeyCode.D, () => (farthest = Mathf.Max(farthest, X)) > 54 && X < 54, 100);
        Assert.InRange(farthest, 54.6f, 58.5f);
        // One more frame lets the ring update after the return.
        host.Frames(1);
        Assert.Equal("ring_green", Ring);
        Assert.True(Time.time - left < 10);
    }

    [Fact]
    public void TurretV2RemarksOnSightTurnsRedFiresEvery1_2sAndLosesTheBallBehindIt()
    {
        var host = Play.Level(4);
        Assert.Equal("laser_green", Lasers);
        host.HoldUntil(KeyCode.A, () => X > 5, 60);
        Jump(host);
        host.Until(() => Grounded && X > 15, 100);
        // Holding D brakes the ball until its x velocity stops being positive, leaving it at rest
        // in the turret's view.
        host.HoldUntil(KeyCode.D, () => Ball.rigidbody.velocity.x <= 0, 40);
        // Assert.Contains on the array needs the whole joined remark to equal one sighting phrase.
        Assert.Contains(Remark(), new[] { "I THINK I CAN SEE YOU!", "WHAT IS THAT THING!", "WHO IS THERE? HEY!" });

        host.Until(() => Lasers == "laser_red", 150);
        Assert.Contains(Remark(), new[] { "YOU LEAVE ME NO CHOICE!", "FOUND YOU RUN!", "WE MEET AGAIN!", "HOW ARE YOU EVEN ALIVE?" });
        // Clearing the events lets Heard and the frame count see only shots fired after the lasers
        // turned red.
        World.events.Clear();
        // The number Until returns must fall between 55 and 61.
        Assert.InRange(host.Until(() => Play.Heard("turret_v2_shoot"), 70), 55, 61);
        host.Until(() => Health < 100, 40);
        Assert.Equal(84, Health);

        // Over it and behind it: out of its sight, within 20 units.
        World.events.Clear();
        host.HoldUntil(KeyCode.A, () => X > 28.5f, 100);
        Assert.True(Play.Heard("turret_v2_shoot"));
        Jump(host);
        // The clock starts at the jump over the turret, so the 3.75 to 4.2 s window covers flying
        // behind it and losing it.
        float gone = Time.time;
        host.Until(() => Grounded && X > 36, 100);
        host.HoldUntil(KeyCode.D, () => Ball.rigidbody.velocity.x <= 0, 40);
        host.Until(() => Lasers == "laser_green", 200);
        Assert.InRange(Time.time - gone, 3.75f, 4.2f);
        Assert.Contains(Remark(), new[] { "LOST IT!", "IT GOT AWAY!", "UNTIL NEXT TIME!", "THAT CREATURE GOT AWAY!" });
        Assert.InRange(X, 40, 50);
    }

    [Fact]
    public void TurretV2KeepsFiringEvery1_2sWhenTheBallIsHiddenBrieflyWithinTheWait()
    {
        var host = Play.Level(4);
        // Placing the ball at x 16 puts it straight into turret v2's sight without driving there.
        Ball.transform.position = new Vector3(16, 0.5f, 0);
        host.Until(() => Lasers == "laser_red", 300);
        host.Frames(30);
        // A screen hides the ball for a fifth of a second, while the firing loop waits to shoot.
        var screen = new GameObject("screen");
        screen.transform.position = new Vector3(25, 1, 0);
        // A thin box collider at x 25 stands in the line of sight for the 10 frames before it is
        // deactivated.
        screen.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2, 4);
        host.Frames(10);
        screen.SetActive(false);
        World.events.Clear();
        host.Frames(180);
        // Three shots in 180 frames shows the brief hiding did not restart the firing wait.
        Assert.Equal(3, World.events.Count(e => e.StartsWith("sound: turret_v2_shoot")));
    }

    [Fact]
    public void TurretV2PushesTheRammingBallAwayAndIsWreckedByIt()
    {
        var host = Play.Level(4);
        host.HoldUntil(KeyCode.A, () => X > 5, 60);
        Jump(host);
        host.HoldUntil(KeyCode.A, () => GameObject.Find("turret_v2") == null, 200);
        // The ball is already moving toward negative x on the frame the turret disappears; the
        // wreck and blast clones show up one frame later.
        Assert.True(Ball.rigidbody.velocity.x < 0);
        host.Frames(1);
        Assert.NotNull(GameObject.Find("turret_v2_wreck(Clone)"));
        Assert.NotNull(GameObject.Find("turret_blast(Clone)"));
    }

    [Fact]
    public void BulletsFlyToTheirTargetPointOrDirectionOrStraightOnAndHitWhatTheyMeet()
    {
        var host = Play.Level(4);
        host.Frames(1);
        var prefab = Play.Get<floor_turret>("floor_turret").bullet_prefab;
        // Instantiates the floor turret's bullet prefab at a position and rotation and returns its
        // bullet_script, so each case can set its own target fields.
        Func<Vector3, Quaternion, bullet_script> fire = (at, turn) => ((GameObject)UnityEngine.Object.Instantiate(prefab, at, turn)).GetComponent<bullet_script>();

        var atBall = fire(new Vector3(3, 0.5f, 0), Quaternion.identity);
        atBall.target = Ball.transform;
        var atBlock = fire(new Vector3(12, 0.8f, 0), Quaternion.identity);
        // For a directional bullet, target_vec3 holds a unit direction, here from the spawn point
        // toward (9.3, 0.5, 0).
        atBlock.target_vec3 = (new Vector3(9.3f, 0.5f, 0) - atBlock.transform.position).normalized;
        atBlock.directional = true;
        var atTank = fire(new Vector3(-9.5f, 0.5f, 0), Quaternion.identity);
        // Without directional, target_vec3 is a point to fly to.
        atTank.target_vec3 = new Vector3(-4.5f, 0.5f, 0);
        // No target is set, and a 90° turn about y points the bullet's forward along +x.
        var straight = fire(new Vector3(20, 5, 0), Quaternion.Euler(0, 90, 0));
        host.Frames(5);
        Assert.True(atTank.transform.position.y < 0.45f);
        // In 5 frames the straight bullet must move exactly 3 units, from x 20 to x 23.
        Assert.True((straight.transform.position - new Vector3(23, 5, 0)).magnitude < 0.01f);

        host.Frames(10);
        Assert.Equal(92, Health);
        Assert.True(Ball.rigidbody.velocity.x < 0);
        // Unity's bool conversion of a destroyed object is false, so this checks the homing bullet
        // was removed on hitting the ball.
        Assert.False(atBall);
        Assert.Null(GameObject.Find("wall_block"));
        Assert.Null(GameObject.Find("gas_tank"));
        Assert.True(Play.Heard("explosion"));
        Assert.True(straight);
        host.Until(() => Bullets.Length == 0, 140);
        // Bullets that hit nothing must all be gone by about 3 s of game time.
        Assert.InRange(Time.time, 2.9f, 3.1f);
    }

    [Fact]
    public void CloakPickedOnTheWheelTogglesWithFHidesTheBallFromTheFloorTurretUntilTheGaugeIsFull()
    {
        var host = Play.Level(4);
        var cloak = Ball.GetComponent<cloak_script>();
        // After the wheel selection, power 1 is selected, time runs at scale 1 and the cloak mark
        // is shown.
        host.Hold(KeyCode.X, 1, KeyCode.W);
        Assert.Equal(1, Ball.GetComponent<power_manager>().selected_power);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("cloak_mark").activeInHierarchy);

        host.Run("press F");
        Assert.Equal("cloak", Ball.renderer.material.name);
        host.Run("press F");
        Assert.Equal("ball", Ball.renderer.material.name);
        // The third press leaves the cloak on for the rest of the test.
        host.Run("press F");
        Assert.Equal("cloak", Ball.renderer.material.name);
        // The gauge is the mark's _Cutoff value, read before the cloak has run.
        float gauge = GameObject.Find("cloak_mark").renderer.material.GetFloat("_Cutoff");

        host.Hold(KeyCode.A, 100);
        // This is the same x range where the uncloaked ball turned the ring orange.
        Assert.InRange(X, 8, 8.3f);
        // Unseen: the turret goes on sweeping to -99 and back instead of tracking the ball.
        var angle = GameObject.Find("floor_turret").GetComponent<Animator>();
        float lowest = 0;
        for (int i = 0; i < 150; i++)
        {
            host.Frames(1);
            lowest = Mathf.Min(lowest, angle.GetFloat("angle_mec"));
        }
        Assert.InRange(lowest, -99.7f, -98.5f);
        // Rising more than 20 above its lowest point shows the sweep turned back instead of
        // holding an aim.
        Assert.True(angle.GetFloat("angle_mec") > lowest + 20);
        Assert.Equal("ring_green", Ring);
        Assert.True(GameObject.Find("cloak_mark").renderer.material.GetFloat("_Cutoff") > gauge + 0.2f);

        host.Until(() => !cloak.cloak_active, 150);
        Assert.Equal("ball", Ball.renderer.material.name);
        // When the cloak switches itself off, cloak_chardge must be 0.9 to three places.
        Assert.Equal(0.9f, cloak.cloak_chardge, 3);
        host.Until(() => Ring == "ring_orange", 30);
    }
}
