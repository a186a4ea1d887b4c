using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // ---- layout (levels 2, 7, 12): water, platforms and lifts ----
    // Along +x: the shield gate (6), the pool (10..16, jump out), the lift up to a ledge under a
    // ceiling (20), the updraft (26), the fan behind a block (29.5), a drop, the moving platform
    // over a pit (44..52), the rail cart (55..60) and the end (64). Behind the start, the side lifts.

    static void WaterWorks()
    {
        var player = Rig(new Vector3(0, 0.5f, 0), true);

        // Behind the start (hold D): a pad that throws the ball toward -x, and a piston on the
        // back wall that throws it back toward +x.
        Ground("ground_start", -13, 10);
        Wall("back_wall", -12.5f, 4);
        WaterLift("lift_back", new Vector3(-11.75f, 0.75f, 0), new Vector3(0.5f, 1.5f, 4), new Vector3(0.75f, 0, 0), false, true);
        WaterLift("lift_pad", new Vector3(-6, -0.25f, 0), new Vector3(2, 0.5f, 4), new Vector3(0, 0.85f, 0), true, false);

        var halo = Obj("ball_halo", player.transform.position);
        Look(halo, "halo");
        halo.AddComponent<FollowTransform>().targetTransform = player.transform;

        // A gate that rises out of the floor and pushes away what it hits.
        var gate = Obj("shield_gate", new Vector3(6, -0.8f, 0));
        var gateTop = Obj("shield_gate_top", new Vector3(6, 1.2f, 0));
        var shieldGo = Box("shield", gate.transform.position, new Vector3(1, 1.5f, 1), "shield");
        shieldGo.AddComponent<shield>();
        With<shield_move>(gate, s => { s.end_pos = gateTop.transform; s.shield = shieldGo.transform; });

        // The pool: a trigger whose object sits at the surface (y -0.2), which the floaters read,
        // over a basin down to -2; a buoy and a crate fall in behind the ball's path.
        Ground("pool_floor", 9, 17, -2);
        Solid("pool_side_1", 9, 10, -2, 0, "ground");
        Solid("pool_side_2", 16, 17, -2, 0, "ground");
        var pool = Box("pool", new Vector3(13, -0.2f, 0), new Vector3(6, 1.8f, 4), "water", null, true);
        pool.GetComponent<BoxCollider>().center = new Vector3(0, -0.9f, 0);
        pool.tag = "pool";
        var buoyGo = Sphere("buoy", new Vector3(11.5f, 0.6f, -1.2f), 0.4f, "buoy");
        Body(buoyGo);
        buoyGo.AddComponent<AudioSource>();
        With<buoy>(buoyGo, s => { s.force = 15; s.splash_fx = Clip("splash"); });
        var crate = Box("floating_crate", new Vector3(14, 0.4f, -1.2f), new Vector3(0.8f, 0.8f, 0.8f), "crate");
        Body(crate);
        crate.AddComponent<AudioSource>();
        With<floating>(crate, s => { s.force = 15; s.splash_fx = Clip("splash"); });

        // A lift up a cliff to a ledge at y 3, under a ceiling.
        Ground("ground_2", 16, 22);
        WaterLift("lift_up", new Vector3(20, -0.25f, 0), new Vector3(2, 0.5f, 4), new Vector3(0, 0.85f, 0), false, false);
        Solid("ledge", 21, 34, 0, 3, "ground");
        Solid("ceiling", 17, 34, 5.5f, 6.5f, "ground");

        // On the ledge: an updraft with a crate held in it, then a fan behind a block.
        With<air_lift>(Box("air_lift", new Vector3(26, 4.25f, 0), new Vector3(2, 2.5f, 4), "air_stream", null, true), s => s.force = 20);
        Body(Box("air_crate", new Vector3(26, 3.4f, -1.2f), new Vector3(0.8f, 0.8f, 0.8f), "crate"));
        // The fan pushes away from a point 2 below itself, so its zone starts 0.5 ahead of it and
        // throws up and forward; the ball shoves the block into the zone, which breaks it.
        var fan = Obj("fan", new Vector3(29.5f, 3, 0));
        fan.layer = 2;
        Look(fan, "fan");
        var fanZone = fan.AddComponent<BoxCollider>();
        fanZone.isTrigger = true;
        fanZone.center = new Vector3(2, 1.25f, 0);
        fanZone.size = new Vector3(3, 2.5f, 4);
        fan.AddComponent<fan_trigger>().sparks = Fx("sparks");
        // Behind the ball's path, a fly bot patrols into the fan, which kills it.
        BotYardFlyBot(new Vector3(35, 4.5f, -1.5f), false,
            BotYardWaypoint(new Vector3(36, 4.5f, -1.5f)), BotYardWaypoint(new Vector3(31, 4.5f, -1.5f)));
        Body(Breakable("fan_block", new Vector3(29.48f, 4, 0), new Vector3(1, 2, 1), 20, 10));

        // Down again, then a moving platform over a pit; a crate pushed once at random sits in the
        // pit's far corner.
        Ground("ground_3", 34, 44);
        Ground("pit_floor", 43, 53, -3);
        Solid("pit_side_1", 43, 44, -3, 0, "ground");
        Solid("pit_side_2", 52, 53, -3, 0, "ground");
        Body(Box("crate_random", new Vector3(51.6f, -2.6f, -1.2f), new Vector3(0.8f, 0.8f, 0.8f), "crate")).gameObject.AddComponent<random_force>();
        var plat = Box("platform", new Vector3(45.5f, -0.25f, 0), new Vector3(3, 0.5f, 4), "platform");
        Box("platform_one", plat.transform.position + new Vector3(0, 0.65f, 0), new Vector3(3, 0.8f, 4), null, plat.transform, true);
        var platStart = Obj("platform_start", plat.transform.position);
        var platEnd = Obj("platform_end", new Vector3(50.5f, -0.25f, 0));
        With<platform>(plat, s => { s.start = platStart.transform; s.end = platEnd.transform; s.speed = 2; });

        // A rail cart with a seat that takes bodies along, then the end.
        Ground("ground_4", 52, 72);
        var cart = Box("rail_cart", new Vector3(55, 0.15f, 0), new Vector3(2, 0.3f, 4), "rail_cart");
        var wheels = new Transform[2];
        for (int i = 0; i < 2; i++) wheels[i] = Obj("wheel", new Vector3(54.4f + i * 1.2f, 0.15f, -1.5f), cart.transform).transform;
        foreach (var w in wheels) Look(w.gameObject, "wheel");
        Box("cart_seat", cart.transform.position + new Vector3(0, 0.55f, 0), new Vector3(2, 0.8f, 4), null, cart.transform, true)
            .AddComponent<auto_parent_on_collision>();
        var cartStart = Obj("cart_start", cart.transform.position);
        var cartEnd = Obj("cart_end", new Vector3(60, 0.15f, 0));
        With<rail_cart>(cart, s => { s.start = cartStart.transform; s.end = cartEnd.transform; s.speed = 2; s.whells = wheels; });
        LevelEnd(new Vector3(64, 1.5f, 0));
    }

    /// <summary>A lift: the moving object and its lift_trigger child; neither flag set means up.</summary>
    static GameObject WaterLift(string name, Vector3 position, Vector3 size, Vector3 triggerOffset, bool right, bool left)
    {
        var lift = Box(name, position, size, "lift");
        lift.layer = 18;
        var zone = Box(name + "_trigger", position + triggerOffset, new Vector3(1.5f, 1.2f, 4), null, lift.transform, true);
        With<lift_trigger>(zone, s => { s.up = !right && !left; s.right = right; s.left = left; });
        return lift;
    }
}
