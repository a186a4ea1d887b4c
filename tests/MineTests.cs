// The minefield (level 5): the cannon, the land mine, the moving mine, the spikes and the laser,
// each reached from the start by held keys. Frame numbers count from the level's load.
using System.Linq;
using UnityEngine;
using Xunit;

public class MineTests
{
    /// <summary>
    /// Each lookup runs on every access, so it sees the current objects; All matches by name
    /// because clones share a name.
    /// </summary>
    static Transform Ball { get { return GameObject.Find("Player_sphere").transform; } }
    static bool Dead { get { return Play.Get<player_move>("Player_sphere").dead; } }
    static GameObject[] All(string name) { return World.Objects.Where(o => o.name == name).ToArray(); }
    static float Y(string name) { return GameObject.Find(name).transform.position.y; }
    /// <summary>
    /// Distance from the following camera to the cannon. The tests use 20 as the border between the
    /// cannon firing and staying quiet.
    /// </summary>
    static float CameraToCannon
    {
        get { return Vector3.Distance(GameObject.Find("Main CameraA").transform.position, GameObject.Find("cannon").transform.position); }
    }

    /// <summary>Rolls from the start and jumps the land mine, landing near x 20 on frame 156.</summary>
    static Host PastTheLandMine()
    {
        var host = Play.Level(5);
        host.Hold(KeyCode.A, 68);
        host.Hold(KeyCode.Space, 1);
        return host;
    }

    [Fact]
    public void CannonFiresItsSpawnsInTurnWhileTheCameraIsNearAndItsShotsHomeKillAndBreakBlocks()
    {
        var host = PastTheLandMine();
        host.Hold(KeyCode.A, 70);
        // After 70 more frames the camera is still beyond 20 and nothing has fired. 50 frames
        // later it is within 20, and exactly one shot exists, spawned at y 4.75 and left of x 37.
        Assert.True(CameraToCannon > 20);
        Assert.Empty(All("projectile(Clone)"));
        host.Hold(KeyCode.A, 50);
        Assert.True(CameraToCannon < 20);
        var shot = All("projectile(Clone)").Single();
        Assert.Equal(4.75f, shot.transform.position.y, 2);
        Assert.True(shot.transform.position.x < 37);

        // The jump makes the shot take the ball as its target. 14 frames later the shot has
        // dropped below its spawn height, and within 12 more it reaches the ball.
        host.Hold(KeyCode.A, 10);
        host.Hold(KeyCode.Space, 1);
        host.Frames(14);
        Assert.Same(Ball, shot.GetComponent<projectile>().target);
        Assert.True(shot.transform.position.y < 4.7f);
        host.Frames(12);
        // The hit removes the shot and leaves one blast together with the death sound.
        Assert.True(Dead);
        Assert.Empty(All("projectile(Clone)"));
        Assert.Single(All("projectile_blast(Clone)"));
        Assert.True(Play.Heard("death"));

        host.Frames(70);
        // The next shot spawns at y 3.75 rather than 4.75, so the cannon's spawns take turns.
        var second = All("projectile(Clone)").Single();
        Assert.Equal(3.75f, second.transform.position.y, 2);
        host.Frames(115);
        // This shot reaches the blocks: none remains above y 3, and every debris piece moves
        // toward negative x faster than 1.
        Assert.DoesNotContain(World.Objects, o => o.name == "block" && o.transform.position.y > 3);
        var pieces = All("block_debris(Clone)").Single().GetComponentsInChildren(typeof(Rigidbody));
        Assert.All(pieces, p => Assert.True(((Rigidbody)p).velocity.x < -1));
        host.Frames(30);
        // Once the camera is back beyond 20 no shots remain, and no error was logged along the
        // way.
        Assert.True(CameraToCannon > 20);
        Assert.Empty(All("projectile(Clone)"));
        Assert.Empty(World.errors);
    }

    [Fact]
    public void LandMineOuterRingBeepsAndOpensTheSkullLeavingClosesItAndTheInnerRingBlowsUp()
    {
        var host = Play.Level(5);
        // 52 frames of A reach the outer ring, which beeps and shows the open skull in place of
        // the closed one.
        host.Hold(KeyCode.A, 52);
        Assert.True(Play.Heard("mine_beep"));
        Assert.True(GameObject.Find("skull_open").renderer.enabled);
        Assert.False(GameObject.Find("skull_closed").renderer.enabled);

        // Backing out with D closes the skull again without harm. Going 110 frames deeper reaches
        // the inner ring, which kills, plays the blow sound on the camera, removes the mine and
        // leaves one blast.
        host.Hold(KeyCode.D, 80);
        Assert.False(Dead);
        Assert.False(GameObject.Find("skull_open").renderer.enabled);
        Assert.True(GameObject.Find("skull_closed").renderer.enabled);

        host.Hold(KeyCode.A, 110);
        Assert.True(Dead);
        Assert.True(Play.Heard("mine_blow on Main CameraA"));
        Assert.Null(GameObject.Find("land_mine"));
        Assert.Single(All("mine_blast(Clone)"));
        Assert.Empty(World.errors);
    }

    [Fact]
    public void MovingMineTravelsBetweenItsEndsAndBlowsUpOnContact()
    {
        var host = PastTheLandMine();
        host.Hold(KeyCode.A, 50);
        // The moving mine is below y 0.7 here and above 3.9 after 130 more frames, so it travels
        // between a low end and a high end.
        Assert.True(Y("mine") < 0.7f);
        host.Hold(KeyCode.A, 130);
        Assert.True(Y("mine") > 3.9f);
        host.Hold(KeyCode.A, 70);
        Assert.False(Dead);
        // The ball survives 70 more frames and meets the mine within the next 40. Contact destroys
        // the mine, with its own sound and one blast.
        host.Hold(KeyCode.A, 40);
        Assert.True(Dead);
        Assert.Null(GameObject.Find("mine"));
        Assert.True(Play.Heard("mine_explosion"));
        Assert.Single(All("mine_blast(Clone)"));
        Assert.Empty(World.errors);
    }

    [Fact]
    public void PairAndUnpairedSpikesStrikeInTurnAndAStrikingSpikeBreaksBlocksAndKills()
    {
        var host = Play.Level(5);
        // At frame 30 the pair is down at y 1, the single is up at 3.5, and the block at x 25
        // still stands.
        host.Frames(30);
        Assert.Equal(1, Y("spike_pair"), 2);
        Assert.Equal(3.5f, Y("spike_single"), 2);
        Assert.Contains(World.Objects, o => o.name == "block" && o.transform.position.x == 25);

        host.Frames(30);
        // By frame 129 the two spikes have swapped heights, and a strike has broken the block at x
        // 25, leaving one debris object at that same x.
        host.Hold(KeyCode.A, 68);
        host.Hold(KeyCode.Space, 1);
        Assert.Equal(3.5f, Y("spike_pair"), 2);
        Assert.Equal(1, Y("spike_single"), 2);
        Assert.DoesNotContain(World.Objects, o => o.name == "block" && o.transform.position.x == 25);
        Assert.Equal(25, All("block_debris(Clone)").Single().transform.position.x, 2);

        // The ball stays where its jump landed. It lives through 90 frames and dies within the
        // next 10, as the spikes swap back.
        host.Frames(90);
        Assert.False(Dead);
        host.Frames(10);
        Assert.Equal(1, Y("spike_pair"), 2);
        Assert.Equal(3.5f, Y("spike_single"), 2);
        Assert.True(Dead);
        Assert.True(Play.Heard("death"));
        Assert.Empty(World.errors);
    }

    [Fact]
    public void ARetractedSpikeHarmsNothingWhenTheBallJumpsIntoIt()
    {
        var host = PastTheLandMine();
        // The jump is timed 86 frames after landing so that 14 frames later the ball is between x
        // 21.2 and 22.8 and above y 2.4 while start_next is set. 30 frames after that it is past x
        // 26 and alive.
        host.Frames(86);
        host.Hold(KeyCode.Space, 1);
        host.Frames(14);
        var spike = Play.Get<spike>("spike_pair");
        Assert.True(spike.start_next);
        Assert.InRange(Ball.position.x, 21.2f, 22.8f);
        Assert.True(Ball.position.y > 2.4f);
        host.Frames(30);
        Assert.False(Dead);
        Assert.True(Ball.position.x > 26);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void LaserEndsAtTheFirstThingHitOrAtItsMissPoint()
    {
        var host = Play.Level(5);
        var line = Play.Get<LineRenderer>("laser");
        host.Frames(1);
        // With nothing in its path, the beam runs from its source at (3, 0.05) to its miss point
        // at (3, 8).
        Assert.Equal(new Vector3(3, 0.05f, 0), line.positions[0]);
        Assert.Equal(new Vector3(3, 8, 0), line.positions[1]);
        host.Hold(KeyCode.A, 40);
        // With the ball near x 3, the end moves down to the hit, between y 0.05 and 0.5, and keeps
        // x 3. After 8 more frames the ball has left and the end is back at the miss point.
        Assert.InRange(Ball.position.x, 2.6f, 3.4f);
        Assert.InRange(line.positions[1].y, 0.05f, 0.5f);
        Assert.Equal(3, line.positions[1].x, 2);
        host.Hold(KeyCode.A, 8);
        Assert.Equal(new Vector3(3, 8, 0), line.positions[1]);
    }
}
