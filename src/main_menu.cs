/*
 * Draws the main menu with immediate-mode GUI scaled from a 1280x800 layout to the screen, and
 * moves between three stages: 0 shows the play, quit and info buttons, 1 shows level selection,
 * and 2 shows credits. The level tiles are separate single_level objects that it spawns once and
 * then toggles active; each tile reads this component's loading flag and stops drawing once a
 * level starts loading. Awake seeds first-run PlayerPrefs and looks up the click sound, quit and
 * settings components this menu drives.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class main_menu : MonoBehaviour {
	
	#region Variables
	
	/// <summary>
	/// Awake overwrites these with 1280 and 800, the coordinate space of every Rect below.
	/// </summary>
	private float originalWidth = 640f; 
	private float originalHeight = 400f;
	
	private Vector3 scale;
	
	/// <summary>
	/// Set once spawn_single_levels has built the tiles, so later visits to the level stage reuse
	/// them instead of spawning new ones.
	/// </summary>
	public bool spawned_menu;
	
	public List<GameObject> all_level_go = new List<GameObject>();
	public GameObject single_level_prebaf;
	
	public int[] levels;
	
	public Rect play_r = new Rect (0, 0, 0, 0);
	public Rect quit_r = new Rect (0, 0, 0, 0);
	public Rect back_r = new Rect (0, 0, 0, 0);
	
	public Rect info_mobile_r = new Rect (0, 0, 0, 0);
	
	public GUIStyle play_style;
	public GUIStyle quit_style;
	public GUIStyle back_style;
	public GUIStyle info_style;
	
	[HideInInspector]public bool loading;

	private wanna_quit quit_s;
	/// <summary>
	/// 0 is the main buttons, 1 level selection, 2 credits.
	/// </summary>
	private int gui_stage;
	/// <summary>
	/// Frame on which a back action last returned to stage 0; the Escape check in stage 0 reads it.
	/// </summary>
	private int stage_frame;
	private gui_click gui_sound_s;

	public Texture blender_icon;
	public Texture unity_icon;

	public Rect me_r = new Rect (0, 0, 0, 0);
	public Rect no_soap_r = new Rect (0, 0, 0, 0);

	private in_game_gui game_gui;
	private settings settings_gui;
	
	#endregion
	
	#region Methods
	
	public virtual void Awake () {
		
		// GetInt returns 0 for a missing key, so this branch runs only until first_run has been
		// stored.
		if(PlayerPrefs.GetInt("first_run") == 0){
			PlayerPrefs.SetInt("first_run",1);
			PlayerPrefs.SetInt("unlocked_levels",1);
			PlayerPrefs.SetInt("sound_on",1);
			// Desktop platforms start with grap_lvl 1, Android and iPhone with 0.
			if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer )
				PlayerPrefs.SetInt("grap_lvl",1);
			else
			PlayerPrefs.SetInt("grap_lvl",0);
		}
		if(PlayerPrefs.GetInt("sound_on") == 1)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
		
		loading = false;
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		originalWidth = 1280;
		originalHeight = 800;
		
		play_r = new Rect (416.2f, 65.1f, 170, 170);
		quit_r = new Rect (649.3f, 65.1f, 170, 170);
		back_r = new Rect (24.9f, 627.21f, 150, 150);
		
		info_mobile_r = new Rect (997, 10, 120, 120);

		me_r = new Rect (405.73f, 32.66f, 590, 200);
		no_soap_r = new Rect (291.8f, 127.5f, 900, 200);
		
		quit_s = (wanna_quit) gameObject.GetComponent(typeof(wanna_quit));
		gui_sound_s = (gui_click) gameObject.GetComponent(typeof(gui_click));

		game_gui = (in_game_gui) GameObject.Find("Player_sphere").GetComponent(typeof(in_game_gui));
		settings_gui = (settings) GameObject.Find("Player_sphere").GetComponent(typeof(settings));
	}
	
	public virtual void OnGUI () {

		// Example: a 1920x1200 screen gives a scale of 1.5 on both axes, so a Rect at x 416.2
		// draws at 624.3 pixels.
		scale.x = Screen.width  / originalWidth; 
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		
		Matrix4x4 svMat = GUI.matrix; 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale); 
		// Once a tile has started loading a level, no menu controls are drawn.
		if(loading)
			return;
		
		if(gui_stage == 0){
			game_gui.show_menu_settings = true;
		
			if(GUI.Button(play_r, "", play_style)){
				gui_sound_s.play_click(3);
				gui_stage = 1;
			}

			// Web player builds get no quit button; the quit slot opens the credits instead.
			if(Application.platform != RuntimePlatform.OSXWebPlayer && Application.platform != RuntimePlatform.WindowsWebPlayer){ 
				// An Escape that has just returned to this screen is not read again by a later GUI
				// pass of the same frame.
				if(GUI.Button(quit_r, "", quit_style) || (Input.GetKeyDown(KeyCode.Escape) && stage_frame != Time.frameCount)){
					gui_sound_s.play_click(3);
					// Quitting hands control to the wanna_quit component and disables this menu,
					// so its OnGUI stops running.
					quit_s.enabled = true;
					enabled = false;
				}
				// The info button is hidden while the settings component is enabled.
				if(!settings_gui.enabled && GUI.Button(info_mobile_r, "", info_style))
					gui_stage = 2;
			} else {
				if(GUI.Button(quit_r, "", info_style))
					gui_stage = 2;
			}
		}
		
		if(gui_stage == 1){
			game_gui.show_menu_settings = false;
			settings_gui.show = false;
			// The first visit spawns the tiles; after that the stored tiles are set active again
			// on every GUI call.
			if(!spawned_menu)
				spawn_single_levels();
			else{
				foreach (GameObject s_l in all_level_go){ 
					s_l.SetActive(true);
				}		
			}
			
				
			// Going back hides all tiles and records the frame for the Escape check in stage 0.
			if(GUI.Button(back_r, "", back_style) || Input.GetKeyDown(KeyCode.Escape)){
				gui_sound_s.play_click(2);
				gui_stage = 0;
				stage_frame = Time.frameCount;
				foreach (GameObject s_l in all_level_go){ 
					s_l.SetActive(false);
				}		
			}
		}

		if(gui_stage == 2){
			settings_gui.show = false;
			game_gui.show_menu_settings = false;

			if(GUI.Button(back_r, "", back_style) || Input.GetKeyDown(KeyCode.Escape)){
				gui_sound_s.play_click(2);
				gui_stage = 0;
				stage_frame = Time.frameCount;
			}

			GUI.Label(me_r, "Developed by GarmeRio");
			GUI.Label(no_soap_r, "Music by www.tune-source.example");
		}
		
		// Restores the matrix saved before scaling, so later GUI code draws unscaled.
		GUI.matrix = svMat;
	}
	
	/// <summary>
	/// Lays out one tile per entry in levels, four per row. The first tile of a row sits at x 71.6
	/// and each following tile 300 further right; rows start at y 50 and step down by 200. Example:
	/// index 5 is the second tile of the second row, at x 371.6, y 250.
	/// </summary>
	public virtual void spawn_single_levels () {
		
		float spacing_y = 50;
		float spacing_x = 0;
		int number = 0;
		for (int i=0; i < levels.Length; i++){
			
			if(number == 4){
				number = 0;
				spacing_y += 200;
				spacing_x = 0;
			}
			if(number == 0)
				spacing_x += 71.6f;
			else
				spacing_x += 300;
			
			int n = i+1;
			GameObject temp = (GameObject) Instantiate(single_level_prebaf, new Vector3(0,0,0), Quaternion.identity);
			single_level temp_s = (single_level) temp.GetComponent(typeof(single_level));
			// The offsets add to whatever global_x and global_y the prefab already holds.
			temp_s.global_x += spacing_x;
			temp_s.global_y += spacing_y;
			// Ids start at 1, and the tile uses its id both as the scene index it loads and in its
			// PlayerPrefs keys.
			temp_s.level_id = n;
			number ++;
			
			all_level_go.Add(temp);
		}
		spawned_menu = true;
		
	}		
	#endregion
}
