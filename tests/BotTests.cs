// The bot yard (levels 3 and 8): fly bots, the enemy sphere, the gas tank and wall blocks.
using System.Linq;
using UnityEngine;
using static Play;
using Xunit;

/// <summary>
/// Loads level 3 through Play, drives the ball with held keys or by setting its position and
/// velocity, and asserts on the bots, tank, enemy sphere and wall blocks found by name in
/// World.Objects. Every test starts from Play.Level(3), so the indexes into Bots rely on the order
/// in which World.Objects lists the level's fly bots. Timings are counted in host frames of 0.02
/// seconds, and most tests end by checking that World.errors stayed empty.
/// </summary>
public class BotTests
{
    static bool BallDead { get { return Ball.GetComponent<player_move>().dead; } }
    static int Score { get { return Ball.GetComponent<in_game_gui>().actual_score; } }
    /// <summary>
    /// A new array on each read; the tests keep references taken from it and check them with
    /// Assert.False, since a destroyed Unity object converts to false.
    /// </summary>
    static GameObject[] Bots { get { return World.Objects.Where(o => o.name == "fly_bot").ToArray(); } }
    static int Count(string name) { return World.Objects.Count(o => o.name == name); }

    static GameObject BlockAt(float x, float y)
    {
        // The first wall_block within 0.6 of (x, y, 0); blocks one unit apart, as at -1.5 and
        // -0.5, are 1 away from each other's point, so a null result means that cell is empty.
        return World.Objects.FirstOrDefault(o => o.name == "wall_block" && (o.transform.position - new Vector3(x, y, 0)).magnitude < 0.6f);
    }

    [Fact]
    public void FlyBotPatrolsSpotsTheBallFliesOverTheGateAndDiesToADashWhileTouching()
    {
        var host = Play.Level(3);
        var bot = Bots[0];
        var agent = bot.GetComponent<ai_agent>();
        // Sixty frames of A leave the bot on patrol, heading for the waypoint at (-1, 4) at speed
        // 3.
        host.Hold(KeyCode.A, 60);
        Assert.Equal(new Vector3(-1, 4, 0), agent.target.position);
        Assert.Equal(3, agent.move_speed);

        // Nineteen more frames bring the ball into view: the target becomes the ball's transform
        // and the speed rises to 5.
        host.Hold(KeyCode.A, 19);
        Assert.Same(Ball.transform, agent.target);
        Assert.Equal(5, agent.move_speed);

        host.Hold(KeyCode.D, 35);
        float overGate = 0;
        bool byWaypoint = false;
        // At most 200 frames, until the bot is within 1.05 of the ball; meanwhile it records the
        // highest y reached within 1 of x = 8 and whether it ever steered by a waypoint.
        for (int i = 0; i < 200 && (bot.transform.position - Ball.transform.position).magnitude > 1.05f; i++)
        {
            host.Frames(1);
            if (Mathf.Abs(bot.transform.position.x - 8) < 1) overGate = Mathf.Max(overGate, bot.transform.position.y);
            byWaypoint |= agent.cur_target != null && agent.cur_target.tag == "waypoint";
        }
        Assert.True(overGate > 6, "over the gate top");
        Assert.True(byWaypoint);
        // Touching alone does the bot no harm.
        Assert.Equal(100, bot.GetComponent<fly_bot_behave>().health);

        // A 40-frame dash with F while touching destroys the bot for 100 points and one wreck, and
        // leaves the charge at 0.1.
        host.Hold(KeyCode.F, 40);
        Assert.False(bot);
        Assert.Equal(100, Score);
        Assert.Equal(1, Count("bot_wreck(Clone)"));
        Assert.Equal(0.1f, Ball.GetComponent<attack_script>().chardge_level);
        Assert.False(BallDead);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void FlyBotRammedFasterThan10DiesOnce()
    {
        var host = Play.Level(3);
        host.Frames(5);
        var bot = Bots[0];
        // A glancing hit: the ball keeps more than 10 of its speed while it touches the bot.
        Ball.transform.position = bot.transform.position + new Vector3(0.5f, 0.95f, 0);
        // At -15 along x the ball starts 5 over the limit of 10, so the glancing contact still
        // counts as a ram.
        Ball.rigidbody.velocity = new Vector3(-15, 0, 0);
        host.Frames(2);
        Assert.False(bot);
        // One wreck and 100 points, though the ball touches over two frames, show the bot dies
        // only once.
        Assert.Equal(1, Count("bot_wreck(Clone)"));
        Assert.Equal(100, Score);
    }

    [Fact]
    public void PathSearchToAnUnlinkedWaypointGivesNoPathEachTime()
    {
        var host = Play.Level(3);
        host.Frames(1);
        var finder = Bots[0].GetComponent<pathfinder>();
        Assert.NotNull(finder.calculate_path(finder.all_nodes[0], finder.all_nodes[3]));
        var lone = new GameObject("waypoint").AddComponent<node_script>();
        // Asked twice, so the second call shows the first search leaves nothing behind that
        // changes the answer for a node with no links.
        Assert.Null(finder.calculate_path(finder.all_nodes[0], lone));
        Assert.Null(finder.calculate_path(finder.all_nodes[0], lone));
    }

    [Fact]
    public void KamikazeCountsDownThenBlowsUpTheBallTheBlockAndTheGuardNearby()
    {
        var host = Play.Level(3);
        var kamikaze = Bots[1];
        var guard = Bots[2];
        // Straight to the yard, by the low wall.
        Ball.transform.position = new Vector3(44, -1.5f, 0);
        host.Frames(80);
        var comment = GameObject.Find("comment(Clone)").GetComponent<comment_one>();
        Assert.Same(kamikaze.transform, comment.parent);
        // The bubble belongs to the kamikaze; its second line counts down from 5 at frame 80 to 3
        // a hundred frames, 2 seconds, later.
        Assert.Equal("    DANGER   ", comment.texts[0].text);
        Assert.Equal("      5", comment.texts[1].text);
        host.Frames(100);
        Assert.Equal("      3", comment.texts[1].text);

        // At most 200 more frames for the blast, which also takes the guard bot, the bubble, the
        // ball and the block at (48.5, -1.5).
        host.Until(() => !kamikaze, 200);
        Assert.False(kamikaze);
        Assert.False(guard);
        Assert.False(comment);
        Assert.True(BallDead);
        Assert.Null(BlockAt(48.5f, -1.5f));
        Assert.Equal(1, Count("big_explosion(Clone)"));
        Assert.Equal(210, Score);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void EnemySpherePatrolsThenSpotsTheBallSpikesOutHopsAndLunges()
    {
        var host = Play.Level(3);
        var sphere = GameObject.Find("enemy_sphere");
        var enemy = sphere.GetComponent<enemy_sphere>();
        // The ball waits out of everyone's sight, then goes past the low wall.
        Ball.transform.position = new Vector3(30, -1.5f, 0);
        float min = 99, max = 0;
        // 250 frames of patrol: x must reach into 48 to 51 at one end and 56 to 59 at the other
        // while the ball stays unseen.
        for (int i = 0; i < 250; i++)
        {
            host.Frames(1);
            min = Mathf.Min(min, sphere.transform.position.x);
            max = Mathf.Max(max, sphere.transform.position.x);
        }
        Assert.InRange(min, 48, 51);
        Assert.InRange(max, 56, 59);
        Assert.False(enemy.player_visible);

        Ball.transform.position = new Vector3(50, -1.5f, 0);
        int seen = 0, spotted = 0;
        float up = 0, lunge = 0;
        // f starts at 1 so that 0 in seen and spotted means not yet; velocity is sampled only
        // after spotting, so patrol moves don't count as the hop or lunge.
        for (int f = 1; f < 300 && !BallDead; f++)
        {
            host.Frames(1);
            if (seen == 0 && enemy.player_visible) seen = f;
            if (spotted == 0 && enemy.player_spotted) spotted = f;
            if (spotted == 0) continue;
            up = Mathf.Max(up, sphere.rigidbody.velocity.y);
            lunge = Mathf.Min(lunge, sphere.rigidbody.velocity.x);
        }
        // Spotting lags seeing by 74 to 77 frames, about 1.5 seconds at 0.02 each.
        Assert.InRange(spotted - seen, 74, 77);
        // Spiked out: the spikes scale to 59 on x and the collider radius grows to 0.65.
        Assert.Equal(59, enemy.spikes.localScale.x);
        Assert.Equal(0.65f, ((SphereCollider)sphere.collider).radius);
        Assert.True(up > 6, "hop");
        Assert.True(lunge < -15, "lunge toward the ball");
        Assert.True(BallDead);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void GasTankLandedOnBurnsThenBlowsUpTheBlockAndTheBotNearby()
    {
        var host = Play.Level(3);
        var tank = GameObject.Find("gas_tank");
        var chaser = Bots[0];
        // 160 frames of A roll the ball back onto the tank, which starts to burn.
        host.Hold(KeyCode.A, 160);
        Assert.NotNull(GameObject.Find("tank_fire(Clone)"));
        // Whole after 150 more frames and gone within the next 30, so it blows 3 to 3.6 seconds
        // after the fire was first seen.
        host.Frames(150);
        Assert.True(tank);
        host.Frames(30);
        Assert.False(tank);
        Assert.Equal(1, Count("tank_blast(Clone)"));
        Assert.Contains("sound: tank_explosion on Main CameraA", World.events);
        // The blast clears the block at (17.7, -1.5) and the chasing bot while the ball survives.
        Assert.Null(BlockAt(17.7f, -1.5f));
        Assert.False(chaser);
        Assert.False(BallDead);
        Assert.Equal(220, Score);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void BurningTankBlowsAtASecondHardHitAndKillsTheBallWithinThree()
    {
        var host = Play.Level(3);
        var tank = GameObject.Find("gas_tank");
        // 200 frames of A leave the tank burning but whole; the 45 frames of D then ram it a
        // second time.
        host.Hold(KeyCode.A, 200);
        Assert.True(tank);
        host.Hold(KeyCode.D, 45);
        Assert.False(tank);
        Assert.True(BallDead);
        Assert.Empty(World.errors);
    }

    [Fact]
    public void WallBlockBreaksOnARamIntoDebrisAndDustAndGBreaksTheRest()
    {
        var host = Play.Level(3);
        // Set before any frame runs; the highest possible 40 equals the 10 for the rammed block
        // plus the 30 that G adds below.
        PlayerPrefs.SetInt("grap_lvl", 1);
        Assert.Equal(40, GameObject.Find("level_end").GetComponent<level_end_go>().highest_possible);
        var bottom = BlockAt(24.5f, -1.5f);
        var top = BlockAt(24.5f, -0.5f);
        host.Hold(KeyCode.A, 150);
        host.Until(() => !bottom, 100);
        Assert.False(bottom);
        Assert.Equal(10, Score);
        var popup = GameObject.Find("score_popup(Clone)").GetComponent<one_score>();
        Assert.Equal("10", popup.text);
        var debris = GameObject.Find("block_debris(Clone)");
        var pieces = debris.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().ToArray();
        Assert.All(pieces, p => Assert.Equal("dissolve", p.material.name));
        int shown = 0;
        // Debris pieces turn on at most one per frame, four of them within six frames.
        for (int i = 0; i < 6; i++)
        {
            int now = pieces.Count(p => p.enabled);
            Assert.InRange(now - shown, 0, 1);
            shown = now;
            host.Frames(1);
        }
        Assert.Equal(4, pieces.Count(p => p.enabled));
        Assert.Equal(1, Count("block_dust(Clone)"));
        // The dust is gone within 50 frames.
        host.Frames(50);
        Assert.Equal(0, Count("block_dust(Clone)"));

        // The top block moves at 2 along x before G; its debris, found within 0.1 of where it
        // stood, has four rigidbodies each at 6 along x, to two decimals.
        top.rigidbody.velocity = new Vector3(2, 0, 0);
        var at = top.transform.position;
        host.Hold(KeyCode.G, 1);
        Assert.Equal(0, Count("wall_block"));
        Assert.Equal(40, Score);
        var flying = World.Objects.Single(o => o.name == "block_debris(Clone)" && (o.transform.position - at).magnitude < 0.1f)
            .GetComponentsInChildren(typeof(Rigidbody)).Cast<Rigidbody>().ToArray();
        Assert.Equal(4, flying.Length);
        Assert.All(flying, r => Assert.Equal(6, r.velocity.x, 2));
        Assert.Empty(World.errors);
    }
}
