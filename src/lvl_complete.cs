/*
 * Shows the level-complete window: a dimmed screen, a score that counts up, up to three stars, and
 * restart, home and next buttons. Awake disables the component, so nothing draws and Start does
 * not run until the component is enabled. Start then records unlocked levels and the star rating
 * in PlayerPrefs through save_score. Star thresholds come from the level_end_go on the object
 * named level_end. The loading flag lives on in_game_gui, so both components show the loading
 * screen while a scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;
[Serializable]
public class lvl_complete : MonoBehaviour
{
    private float originalWidth = 640f;
    private float originalHeight = 400f;
    private Vector3 scale;
    private in_game_gui gui_s;
    private level_end_go level_done;
    private gui_click gui_sound_s;
    public Texture lvlComp_window;
    private Rect window_r = new Rect(0, 0, 0, 0);
    private Rect restart_r = new Rect(0, 0, 0, 0);
    private Rect home_r = new Rect(0, 0, 0, 0);
    private Rect next_r = new Rect(0, 0, 0, 0);
    public GUIStyle restart_style;
    public GUIStyle home_style;
    public GUIStyle next_style;
    private bool loading;
    public Texture loading_screen;
    public Texture dim_tex;
    public int FONT_Size = 30;
    public Texture star_texture;
    private Rect star_r = new Rect(0, 0, 0, 0);
    private float cur_score;
    [HideInInspector]
    public int actual_score;
    private Rect score_r = new Rect(0, 0, 0, 0);
    public virtual void Awake()
    {
        loading = false;
        originalWidth = 1280;
        originalHeight = 800;
        window_r = new Rect(290, 112.85f, 700, 449.3f);
        restart_r = new Rect(405, 413.7f, 120, 120);
        home_r = new Rect(580, 413.7f, 120, 120);
        next_r = new Rect(755, 413.7f, 120, 120);
        score_r = new Rect(368, 317, 500, 200);
        star_r = new Rect(430, 164, 120, 120);
        gui_s = (in_game_gui)gameObject.GetComponent(typeof(in_game_gui));
        // Requires a GameObject named level_end with a level_end_go component in the scene.
        level_done = (level_end_go)GameObject.Find("level_end").GetComponent(typeof(level_end_go));
        gui_sound_s = (gui_click)gameObject.GetComponent(typeof(gui_click));
        enabled = false;
    }

    public virtual void Start()
    {
        save_score();
    }

    /// <summary>
    /// Never lowers a stored value, so calling it again from the buttons is harmless.
    /// unlocked_levels rises to this scene index + 1. This scene's star key gets 3 at or above
    /// three_star_score, 2 from two_star_score up, otherwise 1. Example: thresholds 500 and 1000
    /// with a score of 700 store at least 2.
    /// </summary>
    public virtual void save_score()
    {
        int _lvl = Application.loadedLevel;
        if (PlayerPrefs.GetInt("unlocked_levels") < _lvl + 1) {
            PlayerPrefs.SetInt("unlocked_levels", _lvl + 1);
        }
        if (actual_score >= level_done.two_star_score && actual_score < level_done.three_star_score) {
            if (PlayerPrefs.GetInt("level_score_" + _lvl) < 2) {
                PlayerPrefs.SetInt("level_score_" + _lvl, 2);
            }
        } else {
            if (actual_score >= level_done.three_star_score) {
                if (PlayerPrefs.GetInt("level_score_" + _lvl) < 3) {
                    PlayerPrefs.SetInt("level_score_" + _lvl, 3);
                }
            } else {
                if (PlayerPrefs.GetInt("level_score_" + _lvl) < 1) {
                    PlayerPrefs.SetInt("level_score_" + _lvl, 1);
                }
            }
        }
    }

    public virtual void Update()
    {
        if (cur_score < actual_score) {
            // The count-up adds 30% of the final score per unscaled second, for example 1000
            // points rise by 6 per 0.02 s frame, reaching the total in about 3.3 seconds, then clamps.
            cur_score += Time.unscaledDeltaTime * 0.3f * actual_score;
        }
        if (cur_score > actual_score) {
            cur_score = actual_score;
        }
    }

    public virtual void OnGUI()
    {
        // The dim layer is drawn in raw pixels before scaling, sized from five times Screen.width
        // on both axes so it covers any aspect.
        GUI.DrawTexture(new Rect(-5, -5, Screen.width * 5, Screen.width * 5), dim_tex, ScaleMode.StretchToFill, true, 0f);
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        if (gui_s.loading) {
            GUI.DrawTexture(new Rect(0, 0, 1282, 802), loading_screen, ScaleMode.StretchToFill, true, 0f);
        } else {
            GUI.DrawTexture(window_r, lvlComp_window, ScaleMode.StretchToFill, true, 0f);
            if (GUI.Button(restart_r, string.Empty, restart_style)) {
                gui_sound_s.play_click(3);
                save_score();
                StartCoroutine(load_level_custo(Application.loadedLevel));
            }
            if (GUI.Button(home_r, string.Empty, home_style)) {
                gui_sound_s.play_click(3);
                save_score();
                StartCoroutine(load_level_custo(0));
            }
            // The next button is offered only below scene index 12. While the count-up runs, its
            // first press just jumps cur_score to the total; a press after that saves and loads
            // the next scene.
            if (Application.loadedLevel < 12) {
                if (GUI.Button(next_r, string.Empty, next_style)) {
                    gui_sound_s.play_click(3);
                    if (cur_score != actual_score) {
                        cur_score = actual_score;
                    } else {
                        save_score();
                        StartCoroutine(load_level_custo(Application.loadedLevel + 1));
                    }
                }
            }
            GUI.skin.label.fontSize = FONT_Size;
            GUI.Label(score_r, "Score: " + Mathf.Round(cur_score));
            GUI.DrawTexture(star_r, star_texture, ScaleMode.StretchToFill, true, 0f);
            // Stars appear as the rounded count-up passes each threshold; the first star is always
            // drawn.
            if (Mathf.Round(cur_score) >= level_done.two_star_score) {
                GUI.DrawTexture(new Rect(580, star_r.y, star_r.width, star_r.height), star_texture, ScaleMode.StretchToFill, true, 0f);
            }
            if (Mathf.Round(cur_score) >= level_done.three_star_score) {
                GUI.DrawTexture(new Rect(730, star_r.y, star_r.width, star_r.height), star_texture, ScaleMode.StretchToFill, true, 0f);
            }
            GUI.matrix = svMat;
        }
    }

    /// <summary>
    /// Sets the loading flag on in_game_gui, which this OnGUI also reads, then waits a frame so the
    /// loading screen is drawn before LoadLevel.
    /// </summary>
    public virtual IEnumerator load_level_custo(int _id)
    {
        gui_s.loading = true;
        yield return null;
        Application.LoadLevel(_id);
    }
    public virtual void Main()
    {
    }
}
