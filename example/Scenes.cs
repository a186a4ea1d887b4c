// The game's scenes, built in code as plainly as the scripts allow: the objects, components and
// inspector values that the scripts look up, with blank placeholder art (named textures,
// materials, clips and styles). Scene 0 is the main menu; scenes 1 to 12 are five layouts in turn.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        World.scenes[0] = Menu;
        World.sceneNames[0] = "main_menu";
        Action[] layouts = { Meadow, WaterWorks, BotYard, TurretHall, Minefield };
        for (int i = 1; i <= 12; i++)
        {
            World.scenes[i] = layouts[(i - 1) % layouts.Length];
            World.sceneNames[i] = "level_" + i;
        }
    }

    // ---- the kit: plain objects with placeholder art ----

    static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        // The position is assigned through transform.position, so it is a world position even when
        // a parent is given; callers that want a spot relative to a parent add an offset to the
        // parent's position themselves, as Rig does with start plus an offset.
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Each call makes a new Material named by the string, so two objects share a material only
    /// when a caller assigns one afterwards, as TurretHall does with the green ring. The renderer
    /// is returned so callers can swap its material or hand it to a component.
    /// </summary>
    static Renderer Look(GameObject go, string material)
    {
        var r = go.AddComponent<MeshRenderer>();
        r.material = new Material(material);
        return r;
    }

    /// <summary>
    /// The size is the collider's size, not a scale. With a null material no renderer is added, so
    /// Host.Show skips the object unless it has text or a light; most triggers are built this way.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, string material, Transform parent = null, bool trigger = false)
    {
        var go = Obj(name, position, parent);
        var c = go.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        if (material != null) Look(go, material);
        return go;
    }

    static GameObject Sphere(string name, Vector3 position, float radius, string material, Transform parent = null, bool trigger = false)
    {
        var go = Obj(name, position, parent);
        var c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        if (material != null) Look(go, material);
        return go;
    }

    /// <summary>
    /// Every body is frozen in z so that play stays on the x-y plane. The defaults give a dynamic
    /// body with gravity. Rig later overwrites these constraints for the ball.
    /// </summary>
    static Rigidbody Body(GameObject go, bool kinematic = false, bool gravity = true)
    {
        var rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = kinematic;
        rb.useGravity = gravity;
        rb.constraints = RigidbodyConstraints.FreezePositionZ;
        return rb;
    }

    /// <summary>
    /// Adds the component, runs the setter on it at once and returns it. On one object, the order
    /// of With calls is the order the components are added, which TurretHall relies on when it puts
    /// turret_damage before turret_v2.
    /// </summary>
    static T With<T>(GameObject go, Action<T> set) where T : Component
    {
        var c = go.AddComponent<T>();
        set(c);
        return c;
    }

    static Texture Tex(string name) { return new Texture(name); }
    static GUIStyle Style(string name) { return new GUIStyle(name); }
    /// <summary>
    /// Clips last half a second unless a length is given; only the menu songs in Rig pass one (60
    /// and 45).
    /// </summary>
    static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }
    /// <summary>
    /// One static Font, created once for the class and handed to every scene's GUI components on
    /// each load.
    /// </summary>
    static Font font = new Font("game_font");

    /// <summary>A placeholder effect that removes itself after `life` seconds.</summary>
    static GameObject Fx(string name, float life = 1)
    {
        // The effect sits at the origin and its material has the effect's own name. The method
        // returns whatever World.Prefab gives back for the object.
        var go = Obj(name, Vector3.zero);
        Look(go, name);
        go.AddComponent<destroy_delay>().timmer = life;
        return World.Prefab(go);
    }

    /// <summary>Pieces that fly apart and dissolve: the ball's, a bot's or a block's remains.</summary>
    static GameObject Pieces(string name, string material, bool spawnedOneByOne)
    {
        var go = Obj(name, Vector3.zero);
        if (spawnedOneByOne) go.AddComponent<delayed_spawn>().disolve_mat = new Material("dissolve");
        go.AddComponent<death_sphere>();
        // Four pieces in a 2 by 2 grid around the origin: i % 2 picks the column and the integer i
        // / 2 the row, so i 0 to 3 land at (-0.2,-0.2), (0.2,-0.2), (-0.2,0.2) and (0.2,0.2).
        for (int i = 0; i < 4; i++)
        {
            var piece = Box(name + "_piece", new Vector3(i % 2 * 0.4f - 0.2f, i / 2 * 0.4f - 0.2f, 0), new Vector3(0.3f, 0.3f, 0.3f), material, go.transform);
            // The tag is kept exactly as written.
            piece.tag = "pices";
            Body(piece);
            // One assignment sets both flags, so with spawnedOneByOne true (only Breakable passes
            // it) every piece starts hidden and without collisions, alongside the delayed_spawn
            // added above.
            piece.renderer.enabled = piece.collider.enabled = !spawnedOneByOne;
        }
        return World.Prefab(go);
    }

    /// <summary>A solid block on the ground layer, from one x to another and one height to another.</summary>
    static GameObject Solid(string name, float fromX, float toX, float bottom, float top, string material)
    {
        // The box is centred between the two bounds, is as wide and tall as the spans and is 4
        // deep in z. For example, Ground("ground", -10, 70) becomes a centre of (30, -0.5, 0) and
        // a size of (80, 1, 4).
        var go = Box(name, new Vector3((fromX + toX) / 2, (bottom + top) / 2, 0), new Vector3(toX - fromX, top - bottom, 4), material);
        go.layer = 18;
        return go;
    }

    static GameObject Ground(string name, float fromX, float toX, float top = 0)
    {
        // A slab one unit thick whose top surface is at top.
        return Solid(name, fromX, toX, top - 1, top, "ground");
    }

    static GameObject Wall(string name, float x, float height, float width = 1)
    {
        // Centred on x and standing from 0 up to height. For example, Wall("back_wall", -4, 6)
        // spans x -4.5 to -3.5 and y 0 to 6.
        return Solid(name, x - width / 2, x + width / 2, 0, height, "wall");
    }

    /// <summary>A block tagged breakable, with its debris and dust; callers give it a body where it needs one.</summary>
    static GameObject Breakable(string name, Vector3 position, Vector3 size, int reward, float breakSpeed)
    {
        var go = Box(name, position, size, "wall_block");
        go.tag = "breakable";
        With<wall_block>(go, s =>
        {
            s.reward = reward; s.break_speed = breakSpeed;
            // Each block gets its own debris and dust built here, not a shared set.
            s.broaken_prefab = Pieces("block_debris", "block_piece", true); s.dust_fx = Fx("block_dust");
        });
        return go;
    }

    static GameObject LevelEnd(Vector3 position)
    {
        // A trigger 1 wide, 3 tall and 4 deep. Menu also places one, at x 100, away from its
        // start.
        var go = Box("level_end", position, new Vector3(1, 3, 4), "level_end_flag", null, true);
        go.AddComponent<level_end_go>();
        return go;
    }

    static GameObject Label(string name, Vector3 position, string text, Transform parent = null)
    {
        var go = Obj(name, position, parent);
        With<gui_follow>(go, g => { g.text = text; g.width = 3; g.height = 1; g.text_size = 1; });
        return go;
    }

    static GameObject Comment()
    {
        // A bubble plus three TextMesh lines stacked downward at y 0.5, 0.1 and -0.3 (0.4 apart),
        // all handed to comment_one in that order.
        var go = Obj("comment", Vector3.zero);
        Look(Obj("bubble", Vector3.zero, go.transform), "comment_bubble");
        var texts = new TextMesh[3];
        for (int i = 0; i < 3; i++) texts[i] = Obj("comment_line_" + (i + 1), new Vector3(0, 0.5f - i * 0.4f, 0), go.transform).AddComponent<TextMesh>();
        go.AddComponent<comment_one>().texts = texts;
        return World.Prefab(go);
    }

    // ---- the player, its cameras and what every scene holds ----

    static GameObject Rig(Vector3 start, bool inLevel)
    {
        // The camera starts 1.5 above and 10 toward +z from the start, turned 180 degrees about y
        // to face the play plane. It is tagged MainCamera only inside levels; Menu tags its own
        // second camera instead. Meadow looks this camera up by its exact name.
        var cam = Obj("Main CameraA", start + new Vector3(0, 1.5f, 10));
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        if (inLevel) cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        cam.AddComponent<camera_follow>();
        var music = Obj("ambient_music", cam.transform.position, cam.transform);
        music.AddComponent<AudioSource>();
        music.AddComponent<ambient_music>().ambient_songs = new[] { Clip("song_a", 60), Clip("song_b", 45) };

        var p = Sphere("Player_sphere", start, 0.5f, "ball");
        p.tag = "Player";
        var rb = Body(p);
        // Replaces the constraints Body set: the ball keeps its z freeze and also stops turning
        // about x and y, so it can only roll about z.
        rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        p.AddComponent<AudioSource>();
        p.AddComponent<Animator>();
        // The power marks are children of powers, which is a child of the ball; aim sits one unit
        // above the start.
        var powers = Obj("powers", start, p.transform);
        var aim = Obj("aim", start + Vector3.up, powers.transform);
        Look(aim, "aim");
        var attackPower = Obj("attack_power", start, powers.transform);
        var tribe = Obj("tribe_mark", start + new Vector3(0, 0, -0.6f), attackPower.transform);
        Look(tribe, "tribe_mark");
        var cloakPower = Obj("cloak_power", start, powers.transform);
        var cloakMark = Obj("cloak_mark", start + new Vector3(0, 0, -0.6f), cloakPower.transform);
        Look(cloakMark, "cloak_mark");
        var shadow = Obj("blob_shadow", start, p.transform);
        Look(shadow, "blob_shadow");

        With<player_move>(p, s =>
        {
            s.dead_sphere_prefab = Pieces("dead_sphere", "ball_piece", false);
            s.water_splash_fx = Fx("water_splash");
            s.pick_cube_fx = Clip("pick_cube");
            s.death_fx = Clip("death");
            s.water_splash = Clip("splash");
            s.powers_parent = powers;
        });
        With<attack_script>(p, s => { s.aim_go = aim; s.tribe_mark_go = tribe; });
        With<power_manager>(p, s =>
        {
            s.attack_icon = Tex("attack_icon"); s.cloak_icon = Tex("cloak_icon"); s.selected_icon = Tex("selected_icon");
            s.attack_power = attackPower; s.cloak_power = cloakPower;
        });
        // Reads the ball's material made by Sphere's Look call above, so this must stay after the
        // ball is created with a material.
        With<cloak_script>(p, s => { s.def_material = p.renderer.material; s.cloak_material = new Material("cloak"); s.cloak_go = cloakMark; });
        var popup = Obj("score_popup", Vector3.zero);
        With<one_score>(popup, s => { s.give_color = Color.green; s.take_color = Color.red; s.FONT = font; });
        With<score_manager>(p, s => s.score_prefab = World.Prefab(popup));
        With<lvl_complete>(p, s =>
        {
            s.lvlComp_window = Tex("level_complete_window"); s.loading_screen = Tex("loading_screen"); s.dim_tex = Tex("dim");
            s.star_texture = Tex("star"); s.restart_style = Style("restart"); s.home_style = Style("home"); s.next_style = Style("next");
        });
        With<in_game_gui>(p, s =>
        {
            s.menu_tex = Tex("pause_menu"); s.loading_screen = Tex("loading_screen"); s.vignet_tex = Tex("vignette"); s.FONT = font;
            s.left_arrow_tex = Tex("left_arrow"); s.left_arrow_down_tex = Tex("left_arrow_down");
            s.right_arrow_tex = Tex("right_arrow"); s.right_arrow_down_tex = Tex("right_arrow_down");
            s.pouse_style = Style("pause"); s.resume_style = Style("resume"); s.home_style = Style("home");
            s.restart_style = Style("restart"); s.settings_style = Style("settings"); s.quit_style = Style("quit");
        });
        With<player_shadow>(p, s => { s.shadow_blob = shadow; s.target = Vector3.zero; });
        With<collision_sounds>(p, s => s.sounds_fx = new List<AudioClip> { Clip("bump_1"), Clip("bump_2"), Clip("bump_3") });
        With<settings>(p, s =>
        {
            s.settings_window = Tex("settings_window"); s.null_style = Style("none");
            s.tilt_on = Tex("tilt_on"); s.tilt_off = Tex("tilt_off"); s.touch_on = Tex("touch_on"); s.touch_off = Tex("touch_off");
            s.sound_on = Tex("sound_on"); s.sound_off = Tex("sound_off"); s.two_dim = Tex("2d"); s.three_dim = Tex("3d");
            s.graphics_window_tex = Tex("graphics_window"); s.grap_left_style = Style("graphics_left");
            s.grap_right_style = Style("graphics_right"); s.back_style = Style("back");
        });
        With<wanna_quit>(p, s => { s.quit_window = Tex("quit_window"); s.yes_style = Style("yes"); s.no_style = Style("no"); });
        With<gui_click>(p, s => { s.click1 = Clip("click_1"); s.click2 = Clip("click_2"); s.click3 = Clip("click_3"); });
        // Each Rig call builds a fresh comment prefab through Comment.
        With<comment_system>(p, s => s.comment_prefab = Comment());
        p.AddComponent<human_move>();

        // Both labels are children of this hint object, one and two units higher up.
        var hint = Obj("controls_hint", start + new Vector3(0, 2.5f, 0));
        With<mobile_controll_ask>(hint, s =>
        {
            s.null_style = Style("none"); s.dim_tex = Tex("dim");
            s.tilt_on = Tex("tilt_on"); s.tilt_off = Tex("tilt_off"); s.touch_on = Tex("touch_on"); s.touch_off = Tex("touch_off");
        });
        Label("hint_move", start + new Vector3(0, 2.5f, 0), "A D  MOVE   SPACE  JUMP", hint.transform);
        Label("hint_powers", start + new Vector3(0, 3.5f, 0), "F  DASH   X  POWERS", hint.transform);

        // The ocean's two children both sit 8 below the origin, and ocean_set receives both of
        // them.
        var ocean = Obj("ocean", new Vector3(0, -8, 0));
        var hq = Obj("ocean_hq", ocean.transform.position, ocean.transform);
        Look(hq, "ocean_hq");
        var lq = Obj("ocean_lq", ocean.transform.position, ocean.transform);
        Look(lq, "ocean_lq");
        With<ocean_set>(ocean, s => { s.hq_ocean = hq; s.lq_ocean = lq; });
        // Added in every scene built through Rig, the menu included.
        Obj("if_main_menu", Vector3.zero).AddComponent<if_main_menu>();
        return p;
    }

    // ---- scene 0: the main menu ----

    static void Menu()
    {
        // Rig is called with inLevel false here, so its camera stays untagged.
        Ground("menu_floor", -20, 20);
        Rig(new Vector3(0, 0.5f, 0), false);
        LevelEnd(new Vector3(100, 1.5f, 0));
        var cam = Obj("Main Camera", new Vector3(0, 2, 10));
        cam.transform.rotation = Quaternion.Euler(0, 180, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        With<gui_click>(cam, s => { s.click1 = Clip("click_1"); s.click2 = Clip("click_2"); s.click3 = Clip("click_3"); });
        var tile = Obj("single_level", Vector3.zero);
        With<single_level>(tile, s =>
        {
            s.null_style = Style("none"); s.FONT = font; s.font_s = 40; s.loading_screen = Tex("loading_screen");
            s.window_tex = Tex("level_window"); s.star_tex = Tex("star"); s.lock_tex = Tex("lock"); s.collect_tex = Tex("red_cube_mark");
        });
        With<main_menu>(cam, s =>
        {
            // Twelve entries, one for each of levels 1 to 12 that Register fills.
            s.single_level_prebaf = World.Prefab(tile); s.levels = new int[12];
            s.play_style = Style("play"); s.quit_style = Style("quit"); s.back_style = Style("back"); s.info_style = Style("info");
            s.blender_icon = Tex("blender_icon"); s.unity_icon = Tex("unity_icon");
        });
        With<wanna_quit>(cam, s => { s.quit_window = Tex("quit_window"); s.yes_style = Style("yes"); s.no_style = Style("no"); });
        // The object is created only when GameObject.Find finds none with that name, so this call
        // never adds a second one.
        if (GameObject.Find("Kongregate") == null) With<Kongregate>(Obj("Kongregate", Vector3.zero), k => k.debug = true);
    }

    // ---- layout 1 (levels 1, 6, 11): moving, collecting, checkpoints, water, signs ----

    static void Meadow()
    {
        var player = Rig(new Vector3(0, 0.5f, 0), true);
        // Relies on the name Rig gives its camera.
        var cam = GameObject.Find("Main CameraA");
        Ground("ground_1", -6, 22);
        Ground("ground_2", 26, 60);
        // The water fills the gap between ground_1 (ending at 22) and ground_2 (starting at 26): a
        // trigger centred at 24 and 4 wide, from y -2 to -1.
        var water = Box("water_surface", new Vector3(24, -1.5f, 0), new Vector3(4, 1, 4), "water", null, true);
        water.tag = "water_surface";
        // A child of the main camera with the same position and rotation. Its ObliqueNear is given
        // the water's transform as its plane.
        var waterCam = Obj("water_camera", cam.transform.position, cam.transform);
        waterCam.transform.rotation = cam.transform.rotation;
        waterCam.AddComponent<Camera>();
        waterCam.AddComponent<ObliqueNear>().plane = water.transform;
        cam.AddComponent<IndieEffects>();

        var sign = Obj("sign", new Vector3(3, 2.5f, 1));
        Look(sign, "sign_white");
        sign.AddComponent<TextMesh>().text = "HOLD A";
        Box("sign_trigger", new Vector3(3, 1, 0), new Vector3(2, 3, 4), null, sign.transform, true)
            .AddComponent<switch_color>().green_material = new Material("sign_green");
        Label("welcome_label", new Vector3(0, 4, 0), "COLLECT THE CUBES");

        // Each cube's name also serves as its material name (see Cube), while the tag tells the
        // kind.
        foreach (var x in new[] { 5f, 6f, 7f }) Cube("cube", new Vector3(x, 0.5f, 0), "cube_collectable");
        Cube("cube_green", new Vector3(9, 0.5f, 0), "cube_collectable_green");
        var pulled = Cube("cube", new Vector3(12, 2.2f, 0), "cube_collectable");
        // A trigger of radius 2.5 around the raised cube, a child of it, tagged as a magnet.
        Sphere("coin_magnet", pulled.transform.position, 2.5f, null, pulled.transform, true).tag = "coin_magnet";
        Cube("cube_red", new Vector3(14, 0.5f, 0), "cube_collectable_red");

        var lasersGreen = new Material("laser_green");
        var lasersRed = new Material("laser_red");
        // Two checkpoints, at x 18 and 34. The laser materials are shared between them, but each
        // gets its own laser, lamp and icon prefab.
        foreach (var x in new[] { 18f, 34f })
        {
            var cp = Box("checkpoint", new Vector3(x, 1, 0), new Vector3(1, 2, 4), null, null, true);
            cp.tag = "checkpoint";
            var laser = Obj("checkpoint_laser", new Vector3(x, 1, -1), cp.transform);
            laser.tag = "check_point_laser";
            Look(laser, "laser_red");
            var lamp = Obj("checkpoint_light", new Vector3(x, 2.5f, 0), cp.transform);
            lamp.tag = "checkpoint_light";
            // The lamp starts red; Host.Show prints this light's colour.
            lamp.AddComponent<Light>().color = Color.red;
            var icon = Obj("check_icon", Vector3.zero);
            Look(icon, "check_icon");
            icon.AddComponent<check_point_check>();
            With<checkpoint>(cp, s =>
            {
                s.check_icon = World.Prefab(icon); s.green_laser_mat = lasersGreen; s.red_laser_mat = lasersRed;
                s.my_lasers = new List<GameObject> { laser }; s.my_light = lamp;
            });
        }

        var billboard = Obj("billboard", new Vector3(30, 4, 2));
        // The billboard's board is the renderer that Look returns for this same object.
        billboard.AddComponent<Billboard>().board = Look(billboard, "billboard");

        var bot = Obj("fly_bot_model", new Vector3(41, 3, 0));
        Look(bot, "fly_bot");
        With<easter_egg>(Box("easter_egg", new Vector3(38, 1, 0), new Vector3(1, 3, 4), null, null, true), s =>
        {
            s.fly_bot_trans = bot.transform; s.delay = 0.5f;
            s.lines = new List<string> { "HELLO LITTLE", "BALL, WHERE ARE", "YOU GOING?" };
        });
        LevelEnd(new Vector3(50, 1.5f, 0));
    }

    /// <summary>
    /// A small trigger cube whose name is also its material, so the name must match a material.
    /// </summary>
    static GameObject Cube(string name, Vector3 position, string tag)
    {
        var go = Box(name, position, new Vector3(0.4f, 0.4f, 0.4f), name, null, true);
        go.tag = tag;
        return go;
    }
}
