/*
 * Each test loads level 2, moves the ball by setting its position or holding keys through the
 * Host, and samples a value frame by frame with Watch. Turns reduces such samples to a count of
 * direction changes to prove bobbing. The other checks compare extremes, parents, events and
 * health, and each test ends by requiring World.errors to be empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

// The water works (level 2): the pool, floating things, lifts, the air lift, the fan, the moving
// platform, the rail cart, the shield, random_force and FollowTransform.
public class WaterTests
{
    /// <summary>
    /// Only the position changes and velocity is kept, so callers zero the rigidbody velocity where
    /// a still start matters.
    /// </summary>
    static void Put(Vector3 at) { Ball.transform.position = at; }

    /// <summary>Runs frames one by one, holding a key if given, and returns what f read after each.</summary>
    static List<float> Watch(Host host, int frames, Func<float> f, KeyCode key = KeyCode.None)
    {
        var seen = new List<float>();
        if (key != KeyCode.None) Input.held.Add(key);
        for (int i = 0; i < frames; i++)
        {
            host.Frames(1);
            // f runs after each frame, giving one sample per frame in order.
            seen.Add(f());
        }
        Input.held.Remove(key);
        return seen;
    }

    /// <summary>
    /// Counts sign changes between successive differences, that is peaks and troughs. For example,
    /// 0, 1, 0 gives (0-1)*(1-0) = -1, which is one turn. A flat step makes the product 0 and is
    /// not counted, and fewer than three samples give 0.
    /// </summary>
    static int Turns(List<float> ys)
    {
        int turns = 0;
        for (int i = 2; i < ys.Count; i++) if ((ys[i] - ys[i - 1]) * (ys[i - 1] - ys[i - 2]) < 0) turns++;
        return turns;
    }

    [Fact]
    public void PoolSlowsTheBallAndLetsItJumpWhileTheBuoyAndTheCrateBob()
    {
        var host = Play.Level(2);
        var buoy = GameObject.Find("buoy").transform;
        var crate = GameObject.Find("floating_crate").transform;
        var buoyYs = new List<float>();
        // The closure also records the buoy, so both series hold one sample per frame from the
        // same frames.
        var crateYs = Watch(host, 200, () => { buoyYs.Add(buoy.position.y); return crate.position.y; });
        Assert.True(Turns(buoyYs) >= 5 && Turns(crateYs) >= 5, "both rise and fall again and again");
        // Skipping the first 80 samples lets both floaters settle before their height ranges are
        // checked.
        Assert.All(buoyYs.Skip(80), y => Assert.InRange(y, -0.6f, 0));
        Assert.All(crateYs.Skip(80), y => Assert.InRange(y, -1.3f, -0.65f));
        Assert.Contains("sound: splash on buoy", World.events);

        Put(new Vector3(11, 0.5f, 0));
        host.Hold(KeyCode.A, 40);
        Assert.Contains("sound: splash on Main CameraA", World.events);
        var rb = Ball.rigidbody;
        float vx = rb.velocity.x;
        host.Frames(1);
        // One frame in the pool divides x speed by 1.035; for example, 4.14 becomes 4.0.
        Assert.Equal(vx / 1.035f, rb.velocity.x, 3);
        Assert.True(vx < 5, "on dry ground 40 frames of A reach 7");

        host.Hold(KeyCode.Space, 1);
        Assert.Equal(9, rb.velocity.y, 3); // a push of 20 cut to the cap of 9; a dry jump adds 8.5
        Assert.Empty(World.errors);
    }

    [Fact]
    public void LiftsPushUpLeftAndRightAndMoveEightTenths()
    {
        var host = Play.Level(2);
        var rb = Ball.rigidbody;
        var lift = GameObject.Find("lift_up").transform;
        Put(new Vector3(18, 0.5f, 0));
        var vys = Watch(host, 40, () => rb.velocity.y, KeyCode.A);
        var liftYs = Watch(host, 60, () => lift.position.y);
        Assert.True(vys.Max() > 16);
        // The lift tops out at 0.55 and returns to -0.25, a travel of 0.8.
        Assert.Equal(0.55f, liftYs.Max(), 2);
        host.Frames(30);
        Assert.Equal(-0.25f, lift.position.y, 2);

        var pad = GameObject.Find("lift_pad").transform;
        var piston = GameObject.Find("lift_back").transform;
        Put(new Vector3(-4, 0.5f, 0));
        // The teleport keeps the previous velocity, so it is zeroed before driving toward the side
        // lifts.
        rb.velocity = Vector3.zero;
        host.Hold(KeyCode.D, 20);
        var padXs = new List<float>();
        var pistonXs = new List<float>();
        var vxs = Watch(host, 60, () => { padXs.Add(pad.position.x); pistonXs.Add(piston.position.x); return rb.velocity.x; });
        Assert.True(vxs.Min() < -16 && vxs.Max() > 16);
        // The pad and piston extremes are checked at -6.8 and -10.95.
        Assert.Equal(-6.8f, padXs.Min(), 2);
        Assert.Equal(-10.95f, pistonXs.Max(), 2);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void AirLiftHoldsACrateAndTheFanBreaksTheBlockPushesTheBallAndCostsHalfItsHealth()
    {
        var host = Play.Level(2);
        var airCrate = GameObject.Find("air_crate").transform;
        host.Frames(60);
        Assert.True(airCrate.position.y > 4.5f);
        Assert.Null(GameObject.Find("fly_bot"));
        // By frame 60 the fly_bot has been replaced by its wreck clone.
        Assert.NotNull(GameObject.Find("bot_wreck(Clone)"));

        var player = Ball.GetComponent<player_move>();
        var gui = Ball.GetComponent<in_game_gui>();
        Put(new Vector3(24, 3.5f, 0));
        var ys = Watch(host, 55, () => Ball.transform.position.y, KeyCode.A);
        Assert.True(ys.Max() > 4, "the updraft lifts the ball");
        Assert.Null(GameObject.Find("fan_block"));
        Assert.NotNull(GameObject.Find("block_debris(Clone)"));
        Assert.Equal(120, gui.actual_score);
        // The updraft and breaking the block leave health at 100; the 30 frames that follow must
        // halve it to 50.
        Assert.Equal(100, player.player_health);

        var vys = Watch(host, 30, () => Ball.rigidbody.velocity.y, KeyCode.A);
        Assert.Equal(50, player.player_health);
        Assert.True(vys.Max() > 8);
        Assert.NotNull(GameObject.Find("sparks(Clone)"));

        Put(new Vector3(28.5f, 3.5f, 0));
        Ball.rigidbody.velocity = Vector3.zero;
        host.Hold(KeyCode.A, 40);
        Assert.True(player.dead, "a second fan takes the last 50");
        Assert.Empty(World.errors);
    }

    [Fact]
    public void PlatformAndRailCartCarryTheBallAndThePlatformGivesItsSpeedOnJumpingOff()
    {
        var host = Play.Level(2);
        var ball = Ball.transform;
        var platform = GameObject.Find("platform").transform;
        Put(new Vector3(45.5f, 0.5f, 0));
        host.Frames(50);
        // The ball is parented to platform_one and shares its x while it moves past 47.
        Assert.Equal("platform_one", ball.parent.name);
        Assert.Equal(platform.position.x, ball.position.x, 2);
        Assert.True(platform.position.x > 47);
        host.Hold(KeyCode.Space, 1);
        host.Frames(5);
        Assert.Null(ball.parent);
        // Five frames after the jump the ball has no parent and keeps an x velocity of 2.
        Assert.Equal(2, Ball.rigidbody.velocity.x, 2);

        var cart = GameObject.Find("rail_cart").transform;
        var wheel = GameObject.Find("wheel").transform;
        Put(new Vector3(cart.position.x, 0.8f, 0));
        Ball.rigidbody.velocity = Vector3.zero;
        var cartXs = new List<float>();
        var dxs = Watch(host, 260, () => { cartXs.Add(cart.position.x); return ball.position.x - cart.position.x; });
        Assert.Equal("cart_seat", ball.parent.name);
        // From the sixth sample on, the offset between ball and cart stays fixed, which shows the
        // seat carries the ball.
        Assert.All(dxs.Skip(5), dx => Assert.Equal(dxs[5], dx, 2));
        Assert.Equal(60, cartXs.Max(), 1);
        // The cart must shuttle between x 55 and x 60 within the 260 frames.
        Assert.Equal(55, cartXs.Min(), 1);
        Assert.NotEqual(Quaternion.identity, wheel.rotation);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void ShieldTravelsAndPushesTheBallAwayRandomForcePushesOnceAndTheHaloFollowsTheBall()
    {
        var host = Play.Level(2);
        var crate = GameObject.Find("crate_random").rigidbody;
        var push = crate.velocity;
        // The crate was already pushed by load time, with non-negative x and y components.
        Assert.True(push.x >= 0 && push.y >= 0 && push.magnitude > 0);

        var shield = GameObject.Find("shield").transform;
        var halo = GameObject.Find("ball_halo").transform;
        var vxs = Watch(host, 80, () => Ball.rigidbody.velocity.x, KeyCode.A);
        // Speed above 7 followed by below -4 means the ball ran into the shield and was thrown
        // back.
        Assert.True(vxs.Max() > 7 && vxs.Min() < -4, "the shield threw the ball back");
        var ys = Watch(host, 150, () => shield.position.y);
        Assert.Equal(-0.8f, ys.Min(), 1);
        Assert.Equal(1.2f, ys.Max(), 1);
        // The halo matches the ball's position exactly, not just approximately.
        Assert.Equal(Ball.transform.position, halo.position);
        Assert.True(crate.velocity.magnitude < 0.01f, "pushed once, then at rest in its corner");
        Assert.Empty(World.errors);
    }
}
