using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // ---- layout (levels 5, 10): the cannon, mines, spikes and the laser ----
    // Along +x: the laser (3), the land mine (10), a floating block in the cannon's line of fire
    // (19), two spikes striking down in turn (22 pair, 25 unpaired, a block under the second), the
    // hanging cannon (38), the moving mine (47) and level_end (60). A back wall at -4 stops the
    // cannon's shots. The whole run: hold A 68, press Space, hold A 238, press Space, hold A 150.
    // No fly bots here: the blasts' bot branch is left to the bot yard.

    static void Minefield()
    {
        Rig(new Vector3(0, 0.5f, 0), true);
        Ground("ground", -10, 70);
        Wall("back_wall", -4, 6);

        // The laser looks up from the ground: its beam ends at what passes over, else at its miss point.
        var laser = Obj("laser", new Vector3(3, 0.05f, 0));
        laser.transform.rotation = Quaternion.Euler(-90, 0, 0);
        laser.AddComponent<LineRenderer>().material = new Material("laser_red");
        var missPoint = Obj("laser_miss_point", new Vector3(3, 8, 0));
        laser.AddComponent<laser_ray>().miss_point = missPoint.transform;

        // The land mine: the outer ring beeps and opens the skull, the inner ring blows it up.
        var landMine = Obj("land_mine", new Vector3(10, 0.15f, 0));
        Look(landMine, "land_mine");
        landMine.AddComponent<AudioSource>();
        var skullOpen = Obj("skull_open", new Vector3(10, 0.6f, 0), landMine.transform);
        Look(skullOpen, "skull_open");
        var skullClosed = Obj("skull_closed", new Vector3(10, 0.6f, 0), landMine.transform);
        Look(skullClosed, "skull_closed");
        With<land_mine>(landMine, s =>
        {
            s.skull_open = skullOpen; s.skull_closed = skullClosed; s.beep_FX = Clip("mine_beep");
            s.blow_particle = Fx("mine_blast"); s.blow_fx = Clip("mine_blow");
        });
        With<land_mine_awareness>(Sphere("mine_ring_outer", landMine.transform.position, 5, null, landMine.transform, true), s => { s.land_mine_go = landMine; s.level = 1; });
        With<land_mine_awareness>(Sphere("mine_ring_inner", landMine.transform.position, 1, null, landMine.transform, true), s => { s.land_mine_go = landMine; s.level = 2; });

        // Two spikes strike down from above in turn, across the whole depth of the ground; a block
        // stands under the second, behind the ball's path so its debris stays out of the way.
        MinefieldSpike("spike_pair", 22, true);
        MinefieldSpike("spike_single", 25, false);
        MinefieldBlock(new Vector3(25, 0.5f, -1.3f), true);

        // The cannon hangs above the path and fires along -x from its two barrels in turn; the
        // shots pass over a rolling ball and turn toward any body that enters their sensor, such as
        // a jumping ball or the floating block.
        MinefieldBlock(new Vector3(19, 3.75f, 0), false);
        var cannonGo = Box("cannon", new Vector3(38, 4.25f, 0), new Vector3(1, 2, 1), "cannon");
        var aim = Quaternion.Euler(0, -90, 0);
        var spawn1 = Obj("cannon_spawn_1", new Vector3(37, 4.75f, 0), cannonGo.transform);
        spawn1.transform.rotation = aim;
        var spawn2 = Obj("cannon_spawn_2", new Vector3(37, 3.75f, 0), cannonGo.transform);
        spawn2.transform.rotation = aim;
        var shot = Sphere("projectile", Vector3.zero, 0.25f, "projectile");
        Body(shot, false, false);
        With<projectile>(shot, s => { s.speed = 8; s.particle_fx = Fx("projectile_blast"); });
        Sphere("projectile_sensor", Vector3.zero, 2, null, shot.transform, true).AddComponent<projectile_homing>();
        With<cannon>(cannonGo, s => { s.spawn_1 = spawn1.transform; s.spawn_2 = spawn2.transform; s.projectile_prefab = World.Prefab(shot); });

        // The moving mine falls and rises across the path and blows up on contact: roll under it
        // while it is up or jump it while it is down.
        var mineStart = Obj("mine_start", new Vector3(47, 4, 0));
        var mineEnd = Obj("mine_end", new Vector3(47, 0.6f, 0));
        var mineGo = Sphere("mine", mineStart.transform.position, 0.5f, "mine");
        With<mine>(mineGo, s =>
        {
            s.start = mineStart.transform; s.end = mineEnd.transform; s.speed = 2;
            s.particle_fx = Fx("mine_blast"); s.explosion_sound_fx = Clip("mine_explosion");
        });

        LevelEnd(new Vector3(60, 1.5f, 0));
    }

    /// <summary>A spike hanging at y 3.5 that strikes down to y 1, with its killing trigger.</summary>
    static GameObject MinefieldSpike(string name, float x, bool pair)
    {
        var start = Obj(name + "_start", new Vector3(x, 3.5f, 0));
        var end = Obj(name + "_end", new Vector3(x, 1, 0));
        var go = Obj(name, start.transform.position);
        Look(go, "spike");
        Box(name + "_trigger", go.transform.position, new Vector3(0.8f, 1.5f, 4), null, go.transform, true).AddComponent<spike_trigger>();
        With<spike>(go, s => { s.start = start.transform; s.end = end.transform; s.pair = pair; });
        return go;
    }

    /// <summary>A breakable block; one that floats has no gravity.</summary>
    static GameObject MinefieldBlock(Vector3 position, bool gravity)
    {
        var go = Breakable("block", position, Vector3.one, 10, 5);
        Body(go, false, gravity);
        return go;
    }
}
