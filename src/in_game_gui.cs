/*
 * Draws the in-game HUD and pause menu with Unity's immediate-mode GUI, and on mobile turns
 * touches into player movement, jumps and power use. Every rect is laid out in a 1280x800 design
 * space. OnGUI scales the GUI matrix to the screen, while touch tests and the mobile controls go
 * through ResizeGUI and rect_contains in raw pixels. Pausing sets poused, show_menu and a
 * near-zero timeScale from OnGUI, then Update slides the menu in or out through global_x, and
 * pouse_co undoes the pause. A polling coroutine notices score increases and briefly enlarges the
 * score label, and load_level_custo shows the loading screen for a frame before changing scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
[Serializable]
public class in_game_gui : MonoBehaviour
{
    /// <summary>
    /// Awake replaces this with the 1280x800 design size that OnGUI divides the screen by.
    /// </summary>
    private float originalWidth = 640f;
    private float originalHeight = 400f;
    private Vector3 scale;
    private bool isMobile;
    private bool cue_main_menu;
    private Transform my_trans;
    private player_move player_move_s;
    private power_manager power_man;
    private gui_click gui_sound_s;
    public Rect left_arrow_r = new Rect(0, 0, 0, 0);
    public Rect right_arrow_r = new Rect(0, 0, 0, 0);
    private Rect use_power = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Horizontal offset of the pause menu: -500 keeps it off the left edge and 0 shows it fully.
    /// Update moves it and adds it to the button rects.
    /// </summary>
    public float global_x;
    public Rect pouse_r = new Rect(0, 0, 0, 0);
    private Rect resume_r = new Rect(0, 0, 0, 0);
    private Rect restart_r = new Rect(0, 0, 0, 0);
    private Rect main_menu_r = new Rect(0, 0, 0, 0);
    private Rect settings_r = new Rect(0, 0, 0, 0);
    public Rect main_settings_r = new Rect(0, 0, 0, 0);
    private Rect quit_r = new Rect(0, 0, 0, 0);
    public Texture menu_tex;
    public Rect menu_tex_r = new Rect(0, 0, 1280, 800);
    public GUIStyle pouse_style;
    public GUIStyle resume_style;
    public GUIStyle home_style;
    public GUIStyle restart_style;
    public GUIStyle settings_style;
    public GUIStyle quit_style;
    public Texture left_arrow_tex;
    public Texture left_arrow_down_tex;
    public Texture right_arrow_tex;
    public Texture right_arrow_down_tex;
    private wanna_quit quit_s;
    public bool show_menu_settings;
    private settings settings_s;
    private Rect mobile_wheel = new Rect(0, 0, 0, 0);
    private bool poused;
    /// <summary>
    /// Frame in which Escape or P paused, so the resume check in that same frame's GUI passes
    /// ignores the key.
    /// </summary>
    private int pouse_frame;
    private bool show_menu;
    [HideInInspector]
    public bool loading;
    public Texture loading_screen;
    public Rect score_r = new Rect(0, 0, 0, 0);
    public Rect score_act_r = new Rect(950, 0, 2000, 200);
    private bool score_bumped;
    private int buped_font;
    /// <summary>
    /// Score shown on the HUD; any rise in it triggers the bump animation.
    /// </summary>
    [HideInInspector]
    public int actual_score;
    public Font FONT;
    public Texture vignet_tex;
    public Rect fps_r = new Rect(0, 0, 0, 0);
    private bool l_arrow_down;
    private bool r_arrow_down;
    /// <summary>
    /// Seconds left in the current half-second fps window; frames and accum are the sums collected
    /// within it.
    /// </summary>
    private float timeleft;
    private float frames;
    private float accum;
    private string actual_fps;
    public virtual void Awake()
    {
        show_menu_settings = true;
        enabled = true;
        // timeScale persists across scene loads, so the pause or level end's value is reset here.
        Time.timeScale = 1;
        // Touch controls and the Power box are used only on iPhone and Android players.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            isMobile = true;
        } else {
            isMobile = false;
        }
        // Scene index 0 is treated as the main menu: score and pause controls are hidden there and
        // only the corner settings button is drawn.
        if (Application.loadedLevel == 0) {
            cue_main_menu = true;
        } else {
            cue_main_menu = false;
        }
        my_trans = transform;
        originalWidth = 1280;
        originalHeight = 800;
        // These sibling components must be on the same GameObject; OnGUI and mobile_input call
        // into them directly.
        player_move_s = (player_move)gameObject.GetComponent(typeof(player_move));
        power_man = (power_manager)gameObject.GetComponent(typeof(power_manager));
        quit_s = (wanna_quit)gameObject.GetComponent(typeof(wanna_quit));
        settings_s = (settings)gameObject.GetComponent(typeof(settings));
        gui_sound_s = (gui_click)gameObject.GetComponent(typeof(gui_click));
        // All positions below are in 1280x800 design units.
        left_arrow_r = new Rect(18, 596, 200, 200);
        right_arrow_r = new Rect(239, 596, 200, 200);
        use_power = new Rect(1112, 293, 150, 150);
        pouse_r = new Rect(4, 4, 100, 100);
        resume_r = new Rect(328, 330, 140, 140);
        restart_r = new Rect(118, 205, 140, 140);
        main_menu_r = new Rect(118, 11.5f, 140, 140);
        quit_r = new Rect(118, 591, 140, 140);
        settings_r = new Rect(118, 401, 140, 140);
        main_settings_r = new Rect(1142, 10, 120, 120);
        score_r = new Rect(900f, 0, 2000, 200);
        score_act_r = new Rect(1044f, 0f, 2000, 300);
        // 56 is the resting score font size; scale_score grows it toward 64 during a bump.
        buped_font = 56;
        menu_tex_r = new Rect(0, 0, 1280f, 800);
        fps_r = new Rect(150, 1, 1000, 100);
    }

    public virtual void Start()
    {
        timeleft = 0.5f;
        StartCoroutine(check_for_score());
    }

    /// <summary>
    /// Compares actual_score before and after each frame, so any increase, even by several points
    /// in one frame, starts one bump_score; a decrease does nothing.
    /// </summary>
    public virtual IEnumerator check_for_score()
    {
        while (true) {
            int last_score = actual_score;
            yield return null;
            if (last_score < actual_score) {
                StartCoroutine(bump_score());
            }
        }
    }

    /// <summary>
    /// Eases the font size and y toward their bumped or resting targets with t = deltaTime*30,
    /// which Lerp clamps to 1. At 60 fps t is 0.5, so the font goes 56, 60, 62, 63 toward 64.
    /// Because deltaTime is scaled, the animation nearly stops while paused.
    /// </summary>
    public virtual void scale_score()
    {
        if (score_bumped) {
            buped_font = (int)Mathf.Round(Mathf.Lerp(buped_font, 64, Time.deltaTime * 30));
            score_act_r.y = Mathf.Lerp(score_act_r.y, -4f, Time.deltaTime * 30);
        } else {
            buped_font = (int)Mathf.Round(Mathf.Lerp(buped_font, 56, Time.deltaTime * 30));
            score_act_r.y = Mathf.Lerp(score_act_r.y, 0f, Time.deltaTime * 30);
        }
    }

    /// <summary>
    /// Overlapping bumps each clear the flag one second after their own start, so a second increase
    /// within that second does not extend the first bump.
    /// </summary>
    public virtual IEnumerator bump_score()
    {
        score_bumped = true;
        yield return new WaitForSeconds(1);
        score_bumped = false;
    }

    public virtual void Update()
    {
        scale_score();
        if (isMobile) {
            mobile_input(PlayerPrefs.GetInt("use_acc"));
        }
        // While paused the offset climbs from -500 toward 0 and is clamped there. Once unpaused it
        // falls back, and the menu is hidden only after it passes -498, so the buttons slide out
        // before disappearing.
        if (poused) {
            if (global_x < -0.2f) {
                // The pause sets Time.timeScale to a tiny value, so the slide uses
                // unscaledDeltaTime, which timeScale does not shrink, to keep moving; at 1100 units
                // per second the 500-unit offset closes in about half a second.
                global_x += Time.unscaledDeltaTime * 1100;
            }
            if (global_x > 0) {
                global_x = 0;
            }
        } else {
            if (global_x < -498) {
                show_menu = false;
            } else {
                global_x -= Time.unscaledDeltaTime * 1100;
            }
        }
        // Each menu button and the background keep their design x plus the slide offset.
        resume_r.x = global_x + 328;
        restart_r.x = global_x + 118;
        main_menu_r.x = global_x + 118;
        quit_r.x = global_x + 118;
        settings_r.x = global_x + 118;
        menu_tex_r.x = global_x;
        if (Input.GetKey(KeyCode.I)) {
            fps();
        }
    }

    public virtual void OnGUI()
    {
        if (isMobile) {
            // Arrows are shown only in touch-button mode (use_acc 0). They are drawn in screen
            // pixels through ResizeGUI, before the design-space matrix is set, and their down
            // textures follow the flags set in mobile_input.
            if (PlayerPrefs.GetInt("use_acc") == 0 && !loading && !quit_s.enabled) {
                if (!l_arrow_down) {
                    GUI.DrawTexture(ResizeGUI(left_arrow_r), left_arrow_tex, ScaleMode.StretchToFill, true, 0f);
                } else {
                    GUI.DrawTexture(ResizeGUI(left_arrow_r), left_arrow_down_tex, ScaleMode.StretchToFill, true, 0f);
                }
                if (!r_arrow_down) {
                    GUI.DrawTexture(ResizeGUI(right_arrow_r), right_arrow_tex, ScaleMode.StretchToFill, true, 0f);
                } else {
                    GUI.DrawTexture(ResizeGUI(right_arrow_r), right_arrow_down_tex, ScaleMode.StretchToFill, true, 0f);
                }
            }
            if (!loading && !quit_s.enabled && !settings_s.enabled) {
                GUI.Box(ResizeGUI(use_power), "Power");
            }
        }
        // Example: on a 1920x1200 screen the scale is (1.5, 1.5, 1), so the pause button's design
        // rect (4, 4, 100, 100) covers pixels 6 to 156.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        GUI.DrawTexture(new Rect(0, 0, 1280, 800), vignet_tex, ScaleMode.StretchToFill, true, 0f);
        if (loading) {
            GUI.DrawTexture(new Rect(-2, -2, 1282, 802), loading_screen, ScaleMode.StretchToFill, true, 0f);
        } else {
            GUI.skin.label.fontSize = 56;
            GUI.skin.label.font = FONT;
            string actual_score_str = actual_score.ToString();
            if (!loading && !quit_s.enabled && !settings_s.enabled && !cue_main_menu) {
                GUI.Label(score_r, "Score");
                if (score_bumped) {
                    GUI.skin.label.fontSize = buped_font;
                }
                GUI.Label(score_act_r, actual_score_str);
            }
            // The skin is shared by every later label, so the bumped size is put back before the
            // fps label is drawn.
            GUI.skin.label.fontSize = 56;
            if (Input.GetKey(KeyCode.I)) {
                GUI.Label(fps_r, actual_fps + " " + Application.loadedLevelName);
            }
            if (show_menu) {
                GUI.DrawTexture(menu_tex_r, menu_tex, ScaleMode.StretchToFill, true, 0f);
                // Escape resumes only while the menu is shown; while it is hidden the same key
                // pauses, so both branches must stay exclusive, also across the several GUI passes
                // of the frame that paused.
                if (GUI.Button(resume_r, string.Empty, resume_style) || (Input.GetKeyDown(KeyCode.Escape) && pouse_frame != Time.frameCount)) {
                    gui_sound_s.play_click(3);
                    StartCoroutine(pouse_co());
                }
                if (GUI.Button(restart_r, string.Empty, restart_style)) {
                    gui_sound_s.play_click(3);
                    StartCoroutine(load_level_custo(Application.loadedLevel));
                }
                if (GUI.Button(main_menu_r, string.Empty, home_style)) {
                    gui_sound_s.play_click(3);
                    StartCoroutine(load_level_custo(0));
                }
                // Toggles settings_s.show, enabling the settings component first when the panel
                // opens.
                if (GUI.Button(settings_r, string.Empty, settings_style)) {
                    gui_sound_s.play_click(3);
                    if (!settings_s.show) {
                        settings_s.enabled = true;
                        settings_s.show = true;
                    } else {
                        settings_s.show = false;
                    }
                }
                // Only mobile builds get a quit button. It hands over to wanna_quit and clears
                // poused, which makes Update slide the menu out; timeScale is left as it is.
                if (isMobile) {
                    if (GUI.Button(quit_r, string.Empty, quit_style)) {
                        gui_sound_s.play_click(3);
                        quit_s.enabled = true;
                        poused = false;
                        settings_s.show = false;
                    }
                }
            } else {
                // Pausing is allowed only when no quit prompt, loading screen or main menu is
                // active. The key and the button both check poused, so a repeated press cannot
                // restart the slide from -500.
                if (!quit_s.enabled && !loading && !cue_main_menu) {
                    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) {
                        if (!poused) {
                            poused = true;
                            pouse_frame = Time.frameCount;
                            global_x = -500;
                            show_menu = true;
                            Time.timeScale = 0.00001f;
                        }
                    }
                    if (GUI.Button(pouse_r, string.Empty, pouse_style)) {
                        if (!poused) {
                            poused = true;
                            global_x = -500;
                            show_menu = true;
                            Time.timeScale = 0.00001f;
                        }
                    }
                }
            }
            // On the main menu a corner settings button is drawn while show_menu_settings is set
            // and the settings panel is closed.
            if (cue_main_menu) {
                if (show_menu_settings) {
                    if (!settings_s.show) {
                        if (GUI.Button(main_settings_r, string.Empty, settings_style)) {
                            gui_sound_s.play_click(3);
                            if (!settings_s.show) {
                                settings_s.enabled = true;
                                settings_s.show = true;
                            } else {
                                settings_s.show = false;
                            }
                        }
                    }
                }
            }
            GUI.matrix = svMat;
        }
    }

    /// <summary>
    /// The resume takes effect two frames after the press, restoring poused, normal timeScale and a
    /// closed settings panel together. The menu then slides out through Update.
    /// </summary>
    public virtual IEnumerator pouse_co()
    {
        yield return null;
        yield return null;
        poused = false;
        Time.timeScale = 1;
        settings_s.show = false;
    }

    /// <summary>
    /// _acc is the use_acc preference: 1 steers by tilt and 0 by the on-screen arrows. No input is
    /// read while paused.
    /// </summary>
    public virtual void mobile_input(int _acc)
    {
        if (poused) {
            return;
        }
        if (_acc == 1) {
            // Tilt gives a force of 30 times the tilt in the opposite direction along world x. For
            // example, acceleration.x 0.5 adds (-15, 0, 0) that frame.
            float _hoz = Input.acceleration.x;
            rigidbody.AddForce(Vector3.right * 30f * -_hoz);
        }
        // A touch held on an arrow calls left_right every frame it stays down, and a touch on the
        // Power box keeps power_down set.
        foreach (Touch T in Input.touches) {
            if (T.phase == TouchPhase.Began || T.phase == TouchPhase.Stationary || T.phase == TouchPhase.Moved) {
                if (_acc == 0) {
                    if (rect_contains(ResizeGUI(left_arrow_r), T.position)) {
                        player_move_s.left_right(true);
                        l_arrow_down = true;
                    }
                    if (rect_contains(ResizeGUI(right_arrow_r), T.position)) {
                        player_move_s.left_right(false);
                        r_arrow_down = true;
                    }
                }
                if (rect_contains(ResizeGUI(use_power), T.position)) {
                    power_man.power_down = true;
                }
                // A jump needs a touch that has just begun outside the Power box, mobile_wheel and
                // the pause button, and in button mode also outside both arrows, so pressing a
                // control never jumps.
                if (T.phase == TouchPhase.Began && !rect_contains(ResizeGUI(use_power), T.position) && !rect_contains(ResizeGUI(mobile_wheel), T.position) && !rect_contains(ResizeGUI(pouse_r), T.position)) {
                    if (_acc == 0) {
                        if (!rect_contains(ResizeGUI(left_arrow_r), T.position) && !rect_contains(ResizeGUI(right_arrow_r), T.position)) {
                            player_move_s.jump();
                        }
                    } else {
                        player_move_s.jump();
                    }
                }
            }
            // Lifting a touch over the Power box fires power_up. Each arrow's down flag is cleared
            // only when a touch ends over that arrow.
            if (T.phase == TouchPhase.Ended || T.phase == TouchPhase.Canceled) {
                if (rect_contains(ResizeGUI(use_power), T.position)) {
                    StartCoroutine(power_up_f());
                }
                if (rect_contains(mobile_wheel, T.position)) {
                    StartCoroutine(x_up_f());
                }
                if (rect_contains(ResizeGUI(left_arrow_r), T.position)) {
                    l_arrow_down = false;
                }
                if (rect_contains(ResizeGUI(right_arrow_r), T.position)) {
                    r_arrow_down = false;
                }
            }
        }
    }

    /// <summary>
    /// Clears the hold and raises power_up only until the next frame, so it acts as a one-frame
    /// pulse.
    /// </summary>
    public virtual IEnumerator power_up_f()
    {
        power_man.power_down = false;
        power_man.power_up = true;
        yield return null;
        power_man.power_up = false;
    }

    public virtual IEnumerator x_up_f()
    {
        power_man.x_up = true;
        yield return null;
        power_man.x_up = false;
    }

    /// <summary>
    /// Maps a 1280x800 design rect to screen pixels for code that runs outside the scaled GUI
    /// matrix. Example: left_arrow_r (18, 596, 200, 200) on 1920x1200 becomes (27, 894, 300, 300).
    /// </summary>
    public virtual Rect ResizeGUI(Rect _rect)
    {
        float FinalWidth = _rect.width / 1280 * Screen.width;
        float FinalHeight = _rect.height / 800 * Screen.height;
        float FinalX = _rect.x / 1280 * Screen.width;
        float FinalY = _rect.y / 800 * Screen.height;
        return new Rect(FinalX, FinalY, FinalWidth, FinalHeight);
    }

    /// <summary>
    /// Touch positions count y from the bottom while GUI rects count it from the top, so y is
    /// flipped first, and edges are excluded. Example: a touch at (100, 200) on a 1200-high screen
    /// becomes y 1000, which falls inside the resized left arrow above.
    /// </summary>
    public virtual bool rect_contains(Rect _rect, Vector2 t_pos)
    {
        float x2 = _rect.x + _rect.width;
        float y2 = _rect.y + _rect.height;
        float new_y = Screen.height - t_pos.y;
        if (t_pos.x > _rect.x && t_pos.x < x2) {
            if (new_y < y2 && new_y > _rect.y) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each frame adds timeScale divided by the scaled deltaTime, which equals the real frame rate
    /// even during the paused timeScale. Every half second the sum is averaged over the frames
    /// counted and the window restarts. For example, frames of 0.02 s give 50.
    /// </summary>
    public virtual void fps()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0) {
            actual_fps = Mathf.Round(accum / frames).ToString();
            timeleft = 0.5f;
            frames = 0;
            accum = 0;
        }
    }

    /// <summary>
    /// Sets loading first and waits one frame so OnGUI draws the loading screen before LoadLevel
    /// runs.
    /// </summary>
    public virtual IEnumerator load_level_custo(int _id)
    {
        loading = true;
        yield return null;
        Application.LoadLevel(_id);
    }
    public virtual void Main()
    {
    }
}
