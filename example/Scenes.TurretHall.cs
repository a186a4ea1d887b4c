using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // ---- layout (levels 4, 9): turrets, bullets and the cloak ----

    static void TurretHall()
    {
        Rig(new Vector3(0, 0.5f, 0), true);
        Ground("ground", -10, 70);
        var facingBack = Quaternion.Euler(0, -90, 0);

        // The turrets' bullets: small triggers on a kinematic body, so they meet static things too;
        // on layer 2, which every sight line and firing ray leaves out.
        var bullet = Sphere("bullet", Vector3.zero, 0.1f, "bullet", null, true);
        bullet.layer = 2;
        Body(bullet, true, false);
        bullet.AddComponent<bullet_script>();
        World.Prefab(bullet);

        // Behind the start, in the floor turret's line of fire.
        With<gas_tank>(Box("gas_tank", new Vector3(-4, 0.5f, 0), new Vector3(1, 1, 1), "gas_tank"), s =>
        {
            s.particle_blow_fx = Fx("explosion", 1.5f); s.particle_fire_fx = Fx("fire", 4); s.explosion_sound_fx = Clip("explosion");
        });

        // The floor turret at x 14 looks back toward the start: its view cone reaches to x 5, over a
        // block that the ball cannot break by rolling into it.
        Breakable("wall_block", new Vector3(9, 0.3f, 0), new Vector3(0.6f, 0.6f, 2), 20, 10);
        var turret = Box("floor_turret", new Vector3(14, 0.5f, 0), new Vector3(1, 1, 2), "floor_turret");
        turret.AddComponent<Animator>();
        turret.AddComponent<AudioSource>();
        var cone = Box("view_cone", new Vector3(9.5f, 2.5f, 0), new Vector3(9, 5, 4), null, turret.transform, true);
        cone.layer = 2;
        cone.AddComponent<view_cone>();
        var greenRing = new Material("ring_green");
        var ring = Obj("floor_turret_ring", new Vector3(14, 1.05f, 0), turret.transform);
        Look(ring, "ring_green").material = greenRing;
        var guns = Obj("floor_turret_guns", new Vector3(14, 1.3f, 0), turret.transform);
        Look(guns, "floor_turret_guns");
        // The shooting ray runs along the floor at the ball's height, back toward the start.
        var ray = Obj("floor_turret_ray", new Vector3(13.7f, 0.5f, 0), turret.transform);
        ray.transform.rotation = facingBack;
        var spawns = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            spawns[i] = Obj("floor_turret_muzzle", new Vector3(13.4f, 0.8f, i * 0.4f - 0.2f), turret.transform).transform;
            spawns[i].rotation = facingBack;
        }
        With<floor_turret>(turret, s =>
        {
            s.view_cone_go = cone; s.guns = guns.transform; s.ring = ring; s.ray_point = ray.transform;
            s.red_ring = new Material("ring_red"); s.orange_ring = new Material("ring_orange"); s.green_ring = greenRing;
            s.bullet_spawn_pos = spawns; s.bullet_prefab = bullet; s.shoot_fx = Clip("floor_turret_shoot");
        });

        // Turret v2 at x 34 looks back toward the floor turret; it sees the ball from x 14.
        var v2 = Box("turret_v2", new Vector3(34, 0.75f, 0), new Vector3(1.2f, 1.5f, 2), "turret_v2");
        var v2Guns = Obj("turret_v2_guns", new Vector3(34, 0.6f, 0), v2.transform);
        v2Guns.transform.rotation = facingBack;
        Look(v2Guns, "turret_v2_guns");
        var green = new Material("laser_green");
        var lasers = new LineRenderer[2];
        var muzzles = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            var laser = Obj("turret_v2_laser", new Vector3(33.4f, 0.6f, i * 0.4f - 0.2f), v2Guns.transform);
            lasers[i] = laser.AddComponent<LineRenderer>();
            lasers[i].material = green;
            muzzles[i] = Obj("turret_v2_muzzle", new Vector3(33.2f, 0.6f, i * 0.4f - 0.2f), v2Guns.transform).transform;
        }
        // Before turret_v2, so that it reads the ball's speed before turret_v2 pushes the ball away.
        With<turret_damage>(v2, s =>
        {
            s.main_turret = v2.transform; s.dead_prafab = Pieces("turret_v2_wreck", "turret_v2_piece", false);
            s.blow_particle = Fx("turret_blast", 1.5f);
        });
        With<turret_v2>(v2, s =>
        {
            s.guns_trans = v2Guns.transform; s.patroll_trans = Obj("turret_v2_patrol", new Vector3(24, 0.6f, 0)).transform;
            s.lasers = lasers; s.laser_green_material = green; s.laser_red_material = new Material("laser_red");
            s.bullet_prefab = bullet; s.spawn_points = muzzles; s.shoot_Fx = Clip("turret_v2_shoot");
        });
        v2.AddComponent<AudioSource>();

        LevelEnd(new Vector3(60, 1.5f, 0));
    }
}
