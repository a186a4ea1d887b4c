/*
 * Slides a settings panel on and off screen and lets the player choose tilt or touch input, sound
 * on or off, an orthographic or perspective camera, and a low or high graphics level, each stored
 * in PlayerPrefs. Setting show and enabling the component slides the panel in. Update moves
 * global_x toward 0 while shown and toward 500 while hidden, and it disables the component once
 * the panel is off screen. Every button's x is rebuilt from global_x, so the whole panel moves
 * together. OnGUI draws in a fixed 1280 by 800 space scaled to the screen.
 */
using UnityEngine;

[System.Serializable]
public class settings : MonoBehaviour
{
	float originalWidth = 640f; // define here the original resolution
	float originalHeight = 400f; // you can use anything you want

	Vector3 scale;
	
	[HideInInspector]
	public bool show;
	
	[HideInInspector]
	public float global_x;

	public Texture settings_window;

	Rect tilt_button_r=new Rect(0,0,0,0);
	Rect touch_button_r=new Rect(0,0,0,0);
	public GUIStyle null_style;
	public Texture tilt_on;
	public Texture tilt_off;
	public Texture touch_on;
	public Texture touch_off;
	
	Rect sound_button_r=new Rect(0,0,0,0);
	public Texture sound_on;
	public Texture sound_off;
	
	Rect dimension_button_r=new Rect(0,0,0,0);
	public Texture two_dim;
	public Texture three_dim;
	
	public Texture graphics_window_tex;
	
	public Rect graphics_label_r = new Rect(0,0,0,0);
	public GUIStyle grap_left_style;
	public GUIStyle grap_right_style;
	public Rect grap_left_r=new Rect(0,0,0,0);
	public Rect grap_right_r=new Rect(0,0,0,0);
	public Rect grap_window_r=new Rect(0,0,0,0);
	
	gui_click gui_sound_s;
	
	bool cue_main_menu;
	public GUIStyle back_style;
	Rect back_r=new Rect(0,0,0,0);

	public void Update ()
	{
		//function to show or hide options
		
		//update button positions
		graphics_label_r.x=global_x+ 1031;
		// Each offset is the rect's resting x, so the panel sits in place at global_x 0 and is
		// shifted 500 units right at global_x 500.
		back_r.x=global_x + 835.9f;
		grap_window_r.x=global_x + 1000;
		grap_left_r.x=global_x + 917;
		grap_right_r.x=global_x + 1178;
		tilt_button_r.x=global_x+927.2f;
		touch_button_r.x=global_x+927.2f;
		sound_button_r.x=global_x+932.5f;
		dimension_button_r.x=global_x+1100;
	
		if(show)
		{
			// Slides in at 1500 units per second, scaled by the unscaled frame time so that a
			// paused time scale does not stop it, then clamps at 0 so it cannot overshoot.
			if(global_x>0)
				global_x -=Time.unscaledDeltaTime*1500;
			
			if(global_x<0)
				global_x=0;
		}
		else 
		{
			// At 1500 units per second, covering 500 units takes about a third of a second.
			// Disabling the component also stops OnGUI, so the panel is no longer drawn.
			if(global_x<500-3)
				global_x+=Time.unscaledDeltaTime*1500;
			else
				enabled =false;
		}
		
	}
	
	public void Awake ()
	{
		// These replace the field defaults, so every layout rect below is measured in a 1280 by
		// 800 space.
		originalWidth=1280;
		originalHeight=800;
		
		// Starts fully off to the right so the first show slides the panel in.
		global_x=500;
		
		tilt_button_r=new Rect(927.2f,556.8f,330.2f,211.6f);
		
		touch_button_r=new Rect(927.2f,323.1f,330.2f,211.6f);
		
		sound_button_r=new Rect(932.5f,4.9f,140,140);
		
		dimension_button_r=new Rect(1100,4.9f,140,140);
		
		back_r=new Rect(817.7f,340,100,100);
		
		grap_left_r=new Rect(917,174,90,90);
		grap_right_r=new Rect(1178,174,90,90);
		grap_window_r=new Rect(1000,174,180,90);
		graphics_label_r=new Rect(1031,186,120,80);
		
		// Applies the saved camera and volume choices at load. Keys that were never saved read as
		// 0, which means a perspective camera and muted sound.
		if(PlayerPrefs.GetInt("2d")==1)
			Camera.main.orthographic=true;
		else
			Camera.main.orthographic=false;
		
		if(PlayerPrefs.GetInt("sound_on")==1)
			AudioListener.volume = 1;
		else
			AudioListener.volume = 0;
		
		gui_sound_s = (gui_click)gameObject.GetComponent(typeof(gui_click));
		
		// The back button is drawn only in the scene with build index 0.
		if(Application.loadedLevel==0)
			cue_main_menu=true;
		else
			cue_main_menu=false;
		
		
	}
	
	public void Start ()
	{
		// Applies the saved graphics level once, then disables the component so it neither moves
		// nor draws until it is enabled.
		settings_changed();
		enabled=false;
	}
	
	public void OnGUI ()
	{
		// On a 1920 by 1200 screen both scales are 1.5, so a 140 unit button is drawn 210 pixels
		// wide.
		scale.x = Screen.width/originalWidth; // calculate hor scale
		scale.y = Screen.height/originalHeight; // calculate vert scale
		scale.z = 1;
 
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		GUI.DrawTexture(new Rect(global_x,0,originalWidth,originalHeight),settings_window,ScaleMode.ScaleToFit,true,0);
		
		// null_style makes each button an invisible hit area, and the textures drawn after it show
		// the current choice.
		if(GUI.Button(tilt_button_r,"",null_style))
		{
			gui_sound_s.play_click(3);
			PlayerPrefs.SetInt("use_acc",1);
		}
		if(GUI.Button(touch_button_r,"",null_style))
		{
			gui_sound_s.play_click(3);
			PlayerPrefs.SetInt("use_acc",0);
		}
		
		// The preference is read after the buttons, so a click shows its new state in the same GUI
		// pass.
		if(PlayerPrefs.GetInt("use_acc")==1)
		{
			GUI.DrawTexture(tilt_button_r,tilt_on,ScaleMode.ScaleToFit,true,0);
			GUI.DrawTexture(touch_button_r,touch_off,ScaleMode.ScaleToFit,true,0);
		}
		else
		{
			GUI.DrawTexture(tilt_button_r,tilt_off,ScaleMode.ScaleToFit,true,0);
			GUI.DrawTexture(touch_button_r,touch_on,ScaleMode.ScaleToFit,true,0);
		}
		
		if(GUI.Button(sound_button_r,"",null_style))
		{
			gui_sound_s.play_click(3);
			if(PlayerPrefs.GetInt("sound_on")==0)
			{
				PlayerPrefs.SetInt("sound_on",1);
				AudioListener.volume = 1;
			}
			else
			{
				PlayerPrefs.SetInt("sound_on",0);
				AudioListener.volume = 0;
			}
		}
		
		if(PlayerPrefs.GetInt("sound_on")==1)
			GUI.DrawTexture(sound_button_r,sound_on,ScaleMode.ScaleToFit,true,0);
		else
			GUI.DrawTexture(sound_button_r,sound_off,ScaleMode.ScaleToFit,true,0);
		
		if(GUI.Button(dimension_button_r,"",null_style))
		{
			gui_sound_s.play_click(2);
			if(PlayerPrefs.GetInt("2d")==0)
			{
				PlayerPrefs.SetInt("2d",1);
				Camera.main.orthographic=true;
			}
			else
			{
				PlayerPrefs.SetInt("2d",0);
				Camera.main.orthographic=false;
			}
		}
		
		if(PlayerPrefs.GetInt("2d")==1)
			GUI.DrawTexture(dimension_button_r,three_dim,ScaleMode.ScaleToFit,true,0);
		else
			GUI.DrawTexture(dimension_button_r,two_dim,ScaleMode.ScaleToFit,true,0);
		
		
		GUI.DrawTexture(grap_window_r,graphics_window_tex,ScaleMode.ScaleToFit,true,0);
		if(GUI.Button(grap_left_r,"",grap_left_style))
		{
			gui_sound_s.play_click(3);
			PlayerPrefs.SetInt("grap_lvl",0);
			settings_changed();
		}
		if(GUI.Button(grap_right_r,"",grap_right_style))
		{
			gui_sound_s.play_click(3);
			PlayerPrefs.SetInt("grap_lvl",1);
			settings_changed();
		}
		
		// This sets the font size on the shared skin's label style, so it applies to every later
		// label drawn with that skin.
		GUI.skin.label.fontSize =56;
		if(PlayerPrefs.GetInt("grap_lvl")==0)
			GUI.Label(graphics_label_r,"LOW");
		else
			GUI.Label(graphics_label_r,"HIGH");
		
		//back button
				if(cue_main_menu)
				if(GUI.Button(back_r,"",back_style))
				{
					// Clearing show only starts the slide-out in Update; the component stays
					// enabled until the panel is off screen.
					show=false;
				}
				
		GUI.matrix = svMat; // restore matrix in case of further GUI drawing	
	}
	
	/// <summary>
	/// Maps grap_lvl 0 to quality level 2 on desktop and 0 on iPhone or Android. Any other value
	/// maps to 3 or 1. The true argument applies expensive changes such as anti-aliasing
	/// immediately.
	/// </summary>
	public void settings_changed ()
	{
		if(PlayerPrefs.GetInt("grap_lvl")==0)
		{
			if( Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android )
				QualitySettings.SetQualityLevel(2,true);
			else
				QualitySettings.SetQualityLevel(0,true);
			
		}
		else
		{
			if( Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android )
				QualitySettings.SetQualityLevel(3,true);
			else
				QualitySettings.SetQualityLevel(1,true);
		}
	}
}
