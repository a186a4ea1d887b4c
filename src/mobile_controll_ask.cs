/*
 * On Android or iPhone, asks once whether to control by tilt or touch. Awake lays out the overlay
 * in a 1280 by 800 reference space and finds in_game_gui on Player_sphere. Start disables that
 * GUI, and three seconds later the coroutine nearly stops time, shows the overlay and disables the
 * gui_follow labels in its children. Either button stores use_acc in PlayerPrefs, then ok
 * re-enables everything, restores normal time and removes this component.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class mobile_controll_ask : MonoBehaviour
{
	private float originalWidth = 640.0f;
	private float originalHeight = 400.0f;
	private Vector3 scale;
	private bool show_gui;
	private in_game_gui in_game_gui_s;
	public Rect tilt_button_r  = new Rect(0f,0f,0f,0f);
	public Rect touch_button_r  = new Rect(0f,0f,0f,0f);
	public Rect input_label_r  = new Rect(0f,0f,0f,0f);
	public GUIStyle null_style;
	private settings settings_s;
	public Texture tilt_on;
	public Texture tilt_off;
	public Texture touch_on;
	public Texture touch_off;
	public Texture dim_tex;
	
	public virtual void Awake()
	{
		// Other platforms lose this component; on mobile its child objects are destroyed instead.
		if((Application.platform!=RuntimePlatform.Android)&&(Application.platform!=RuntimePlatform.IPhonePlayer))
		{
			Destroy(this);
		}
		else
		{
			foreach (Transform go in transform)
			{
				Destroy(go.gameObject);
			}
		}
		show_gui = false;
		in_game_gui_s = (in_game_gui)GameObject.Find("Player_sphere").GetComponent(typeof(in_game_gui));
		originalWidth = 1280;
		originalHeight = 800;
		tilt_button_r = new Rect(106f,171f,529f,327f);
		touch_button_r = new Rect(653f,171f,529f,327f);
		input_label_r = new Rect(124f,59f,500f,100f);
	}
	
	public virtual void Start()
	{
		in_game_gui_s.enabled = false;
		StartCoroutine(delayed_start_co());
	}
	
	public virtual IEnumerator delayed_start_co()
	{
		yield return new WaitForSeconds(3);
		// A tiny time scale rather than zero nearly freezes gameplay while the choice is shown.
		Time.timeScale = 0.0001f;
		show_gui = true;
		toogle_float_text(false);
	}

	public virtual void toogle_float_text(bool _on)
	{
		Component[] temp_gui_follows = GetComponentsInChildren(typeof(gui_follow));
		foreach (gui_follow buf in temp_gui_follows)
		{
			buf.enabled = _on;
		}
	}
	
	public virtual void OnGUI()
	{
		if(!show_gui)
			return;
		GUI.DrawTexture(new Rect(-5f,-5f,Screen.width*5,Screen.width*5),dim_tex,ScaleMode.ScaleAndCrop,true,0f);
		// Maps reference units to the screen: at 1920 by 1200 both scales are 1.5, so the tilt
		// button starts at 159, 256.5.
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
  		var svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.Label(input_label_r,"Select controller:");
		// Buttons have no label and use null_style, so the textures drawn below show which choice
		// is active.
		if(GUI.Button(tilt_button_r,string.Empty,null_style))
		{
			print("set tilt");
			PlayerPrefs.SetInt("use_acc",1);
			ok();
		}
		if(GUI.Button(touch_button_r,string.Empty,null_style))
		{
			print("set touch");
			PlayerPrefs.SetInt("use_acc",0);
			ok();
		}
		if(PlayerPrefs.GetInt("use_acc")==1)
		{
			GUI.DrawTexture(tilt_button_r,tilt_on,ScaleMode.ScaleAndCrop,true,0f);
			GUI.DrawTexture(touch_button_r,touch_off,ScaleMode.ScaleAndCrop,true,0f);
		}
		else
		{
			GUI.DrawTexture(tilt_button_r,tilt_off,ScaleMode.ScaleAndCrop,true,0f);
			GUI.DrawTexture(touch_button_r,touch_on,ScaleMode.ScaleAndCrop,true,0f);
		}
		// Restores the saved matrix so later GUI drawing is not scaled.
		GUI.matrix = svMat;
	}
	
	public virtual void ok()
	{
		in_game_gui_s.enabled = true;
		toogle_float_text(true);
		Time.timeScale = 1f;
		Destroy(this);
	}

	public virtual void Main()
	{
	}
}
