/*
 * Draws one level tile of the main menu in the 1280x800 layout, placed by global_x and global_y,
 * which main_menu sets when it spawns the tile. If unlocked_levels in PlayerPrefs is at least
 * level_id, the tile shows its number, a collected badge and up to three stars from per-level
 * keys, and a click loads that scene index; otherwise it shows a lock. Starting a load raises
 * main_menu's loading flag, which stops the menu and every tile from drawing their controls, while
 * this tile covers the screen with the loading texture.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class single_level : MonoBehaviour {
	
	#region Variables
	
	/// <summary>
	/// Awake overwrites these with 1280 and 800.
	/// </summary>
	private float originalWidth = 640f; 
	private float originalHeight = 400f;
	
	private Vector3 scale;
	
	private main_menu menu_s;
	
	
	public GUIStyle null_style;
	
	public Font FONT;
	public int font_s;
	
	public float global_x = 0;
	public float global_y = 0;
	
	[HideInInspector]public int level_id; // used by main menu
	
	// transtion
	public Texture loading_screen;
	private bool loading;
	
	
	public Texture window_tex;
	public Texture star_tex;
	public Texture lock_tex;
	public Texture collect_tex;
	
	
	private Rect window_r = new Rect (0, 0, 236.8f, 148);
	private Rect label_r = new Rect (0, 0, 0, 0);
	
	private Rect lock_r = new Rect (0, 0, 0, 0);
	public Rect collected_r = new Rect (0, 0, 0, 0);
	
	private Rect star_r_1 = new Rect (0, 118.5f, 70, 70);
	private Rect star_r_2 = new Rect (0, 0, 70, 70);
	private Rect star_r_3 = new Rect (0, 0, 70, 70);
	
	#endregion
	
	public float test1;
	public float test2;
	
	#region Methods
	
	public virtual void Awake () {
		loading = false;
		
		originalWidth = 1280;
		originalHeight = 800;
	
		window_r = new Rect (0, 0, 236.8f, 148);
		label_r = new Rect (0, 0, 100, 70);
		
		lock_r = new Rect (0, 0, 100, 100);
		collected_r = new Rect (0, 0, 60, 60);
		
		star_r_1 = new Rect (0, 118.5f, 70, 70);
		star_r_2 = new Rect (0, 118.5f, 70, 70);
		star_r_3 = new Rect (0, 118.5f, 70, 70);
		
		// All tiles share the menu component on the object named Main Camera.
		menu_s = (main_menu) GameObject.Find("Main Camera").GetComponent(typeof(main_menu));
	}
	
	public virtual void Update () {
		// The child rects are rebuilt every frame from global_x and global_y, so moving a tile
		// only needs those two values. Example: global_x 71.6 puts the second star at x 145.
		window_r.x = global_x;
		window_r.y = global_y;
		
		collected_r.x = global_x + 146.81f;
		collected_r.y = global_y + 7.5f;
		
		label_r.x = global_x + 30;
		label_r.y = global_y + 10;
		
		lock_r.x = global_x + 68.4f;
		lock_r.y = global_y + 22;
		
		star_r_1.x = global_x + 4.5f;
		star_r_2.x = global_x + 73.4f;
		star_r_3.x = global_x + 141.9f;
		
		star_r_1.y = global_y + 69.5f;
		star_r_2.y = global_y + 69.5f;
		star_r_3.y = global_y + 69.5f;
		
	}
	
	public virtual void OnGUI () {
		scale.x = Screen.width  / originalWidth; 
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		
		Matrix4x4 svMat = GUI.matrix; 
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		// The loading texture is drawn before the menu's loading check returns, so the tile that
		// started the load keeps drawing it.
		if(loading)
			GUI.DrawTexture(new Rect (0, 0, 1282, 802), loading_screen, ScaleMode.ScaleToFit, true,0);
		if(menu_s.loading)
			return;
		
		GUI.DrawTexture(window_r,window_tex, ScaleMode.ScaleToFit, true,0);
		// GUI.skin is shared, so this font and size apply to every label drawn after this point.
		GUI.skin.label.font = FONT;
		GUI.skin.label.fontSize = font_s;
		// Example: with unlocked_levels at 3, tiles 1 to 3 are playable and tile 4 shows the lock.
		if(PlayerPrefs.GetInt("unlocked_levels") >= level_id){
			if(PlayerPrefs.GetInt("collected_" + level_id) == 1)
				GUI.DrawTexture(collected_r,collect_tex, ScaleMode.ScaleToFit, true,0);
			if(GUI.Button(window_r, "", null_style))
				StartCoroutine(load_level_custo(level_id));
			GUI.Label(label_r, level_id.ToString());
			
			// level_score_ holds a star count; values other than 1, 2 or 3 draw no stars.
			if(PlayerPrefs.GetInt("level_score_" + level_id) == 1)
				GUI.DrawTexture(star_r_1,star_tex, ScaleMode.ScaleToFit, true,0);
			else if(PlayerPrefs.GetInt("level_score_" + level_id) == 2) {
				GUI.DrawTexture(star_r_1,star_tex, ScaleMode.ScaleToFit, true,0);
				GUI.DrawTexture(star_r_2,star_tex, ScaleMode.ScaleToFit, true,0);
			}
			else if(PlayerPrefs.GetInt("level_score_" + level_id) == 3) {
				GUI.DrawTexture(star_r_1,star_tex, ScaleMode.ScaleToFit, true,0);
				GUI.DrawTexture(star_r_2,star_tex, ScaleMode.ScaleToFit, true,0);
				GUI.DrawTexture(star_r_3,star_tex, ScaleMode.ScaleToFit, true,0);
			}
		}else
			GUI.DrawTexture(lock_r,lock_tex, ScaleMode.ScaleToFit, true,0);
			
		GUI.matrix = svMat;
	}

	public virtual IEnumerator load_level_custo (int _id){
		menu_s.loading = true;
		loading = true;
		// Waiting one frame lets a GUI pass draw the loading texture before LoadLevel is called.
		yield return null;
		// _id is used as the build index of the scene.
		Application.LoadLevel(_id);
	}
	#endregion
}
