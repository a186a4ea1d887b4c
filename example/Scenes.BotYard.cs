using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // ---- layout (levels 3, 8): fly bots, the enemy sphere, gas tanks and wall blocks ----

    static void BotYard()
    {
        Rig(new Vector3(0, 0.5f, 0), true);
        // The start is on a ledge two units above the rest of the yard.
        Box("ledge", new Vector3(3, -1, 0), new Vector3(26, 2, 4), "ground").layer = 18;
        Ground("ground", 16, 60, -2);

        // A fly bot patrols near the start in sight of the ball. The gate at x 8 lets the ball
        // roll under it (it hangs above the ground) but hides it from the bot, and the waypoints above the gate lead it round.
        var p1 = BotYardWaypoint(new Vector3(-5, 4, 0));
        var p2 = BotYardWaypoint(new Vector3(-1, 4, 0));
        BotYardWaypoint(new Vector3(6, 7, 0));
        BotYardWaypoint(new Vector3(10, 7, 0));
        Solid("gate", 7, 9, 1.2f, 6, "wall");
        BotYardFlyBot(new Vector3(-3, 4, 0), false, p1, p2);

        // A gas tank below the ledge for the ball to drop onto, and a block under the drop.
        With<gas_tank>(Box("gas_tank", new Vector3(19.2f, -1.4f, 0), new Vector3(1, 1.2f, 1), "gas_tank"), s =>
        {
            s.particle_fire_fx = Fx("tank_fire", 10); s.particle_blow_fx = Fx("tank_blast");
            s.explosion_sound_fx = Clip("tank_explosion");
        });
        BotYardBlock(new Vector3(17.7f, -1.5f, 0), 10, 5);

        // Two wall blocks, one on the other, to ram or break with G.
        BotYardBlock(new Vector3(24.5f, -1.5f, 0), 10, 5);
        BotYardBlock(new Vector3(24.5f, -0.5f, 0), 10, 5);

        // Behind a second gate, a kamikaze bot and a guard bot flying together; they pin a ball
        // that the low wall ahead has stopped.
        Solid("yard_gate", 33, 35, -0.8f, 4, "wall");
        BotYardWaypoint(new Vector3(32, 5, 0));
        BotYardWaypoint(new Vector3(36, 5, 0));
        var k1 = BotYardWaypoint(new Vector3(36, 2.5f, 0));
        var k2 = BotYardWaypoint(new Vector3(41, 2.5f, 0));
        BotYardFlyBot(new Vector3(38.5f, 2.5f, 0), true, k1, k2);
        var g1 = BotYardWaypoint(new Vector3(36, 3.5f, 0));
        var g2 = BotYardWaypoint(new Vector3(41, 3.5f, 0));
        BotYardFlyBot(new Vector3(38.5f, 3.5f, 0), false, g1, g2);

        // Behind a low wall, a block and the enemy sphere between its waypoints, which lie by
        // the walls so that the sphere turns back even after drifting while far from the ball.
        Solid("sphere_wall", 47, 48, -2, 0.5f, "wall");
        BotYardBlock(new Vector3(48.5f, -1.5f, 0), 10, 5);
        var left = Obj("sphere_wp_left", new Vector3(57.3f, -1.5f, 0));
        var right = Obj("sphere_wp_right", new Vector3(49.3f, -1.5f, 0));
        var enemy = Sphere("enemy_sphere", new Vector3(53.5f, -1.5f, 0), 0.5f, "enemy_sphere");
        enemy.tag = "ai_enemy";
        Body(enemy);
        var spikes = Obj("spikes", enemy.transform.position, enemy.transform);
        spikes.transform.localScale = new Vector3(40, 40, 40);
        Look(spikes, "spikes");
        With<enemy_sphere>(enemy, s => { s.left_wp = left.transform; s.right_wp = right.transform; s.spikes = spikes.transform; });

        LevelEnd(new Vector3(57, -0.5f, 0));
        Solid("end_wall", 58, 59, -2, 2, "wall");
    }

    static GameObject BotYardWaypoint(Vector3 position)
    {
        var wp = Sphere("waypoint", position, 0.3f, null, null, true);
        wp.tag = "waypoint";
        wp.layer = 13;
        wp.AddComponent<node_script>();
        return wp;
    }

    static GameObject BotYardFlyBot(Vector3 position, bool kamikaze, params GameObject[] patrolPoints)
    {
        var bot = Sphere("fly_bot", position, 0.5f, kamikaze ? "fly_bot_kamikaze" : "fly_bot");
        bot.tag = "ai_enemy";
        // Layer 14 is skipped by the bots' sight and path casts, so bots do not hide the ball from
        // one another.
        bot.layer = 14;
        Body(bot, true, false);
        bot.AddComponent<Animator>();
        bot.AddComponent<AudioSource>();
        bot.AddComponent<ai_agent>();
        bot.AddComponent<pathfinder>();
        var points = new List<Transform>();
        foreach (var p in patrolPoints) points.Add(p.transform);
        With<patrol>(bot, s => s.patoll_points = points);
        With<fly_bot_behave>(bot, s =>
        {
            s.dead_prefab = Pieces("bot_wreck", "bot_piece", false);
            s.small_explosion = Fx("small_explosion"); s.big_explosion = Fx("big_explosion"); s.small_smoke = Fx("bot_smoke", 5);
            s.spash_prefab = Fx("bot_splash"); s.blow_sound = Clip("bot_blow"); s.splash_fx = Clip("bot_splash");
            s.kamikaze = kamikaze;
        });
        return bot;
    }

    static GameObject BotYardBlock(Vector3 position, int reward, float breakSpeed)
    {
        var block = Breakable("wall_block", position, Vector3.one, reward, breakSpeed);
        Body(block);
        return block;
    }
}
