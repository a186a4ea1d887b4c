/*
 * Draws a text label centered over this object's on-screen position, with box and font sizes
 * scaled by screen height and the main camera's field of view.
 */
using System;
using UnityEngine;

[Serializable]
public class gui_follow : MonoBehaviour
{
	private Transform my_trans;
	private Rect fin_rect  = new Rect(0f,0f,0f,0f);
	public GUISkin skin;
	public string text;
	public float width = 1;
	public float height = 1;
	public float text_size = 10;
	
	public virtual void Awake()
	{
		my_trans = base.transform;
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		Vector3 temp_v3 = Camera.main.WorldToScreenPoint(my_trans.position);
		// WorldToScreenPoint measures y from the bottom while GUI measures from the top, so y is
		// flipped.
		temp_v3.y = Screen.height - temp_v3.y;
		// Grows with screen height and shrinks as the view widens: 600 px at 60 degrees gives 62.
		var buf_width = Screen.height*6.2f/Camera.main.fieldOfView;
		fin_rect.width = buf_width*width;
		fin_rect.height = buf_width*height;
		fin_rect.x = temp_v3.x - fin_rect.width/2;
		fin_rect.y = temp_v3.y - fin_rect.height/2;
		var fin_font_size = (int)Mathf.Round(text_size*Screen.height/Camera.main.fieldOfView);
		GUI.skin.label.fontSize = fin_font_size;
		GUI.Label(fin_rect,text);
	}

	public virtual void Main()
	{
	}
}
