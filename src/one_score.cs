/*
 * Shows a floating score popup over a world point set by score_manager. Each frame, recive_score
 * places the rect and animate_rect changes anim_size, which divides both the rect and the font
 * size. The label grows from anim_size 4 to 1.2; after 2 s it drifts up and shrinks until
 * anim_size reaches 5, and is then destroyed.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class one_score : MonoBehaviour {
	
	
	[HideInInspector]public Rect text_r;
	[HideInInspector]public string text;
	float add_y;
	[HideInInspector]public Vector3 vec3;
	
	[HideInInspector]public bool give;
	public Color give_color;
	public Color take_color;
	
	float anim_size;
	float awake_y;
	int anim_stage;
	
	public Font FONT;
	
	public one_score () {
		text_r = new Rect ( 0, 0, 0, 0 );
		text = String.Empty;
		vec3 = new Vector3 ( 0, 0, 0 );
		anim_size = 1;
	}
	
	public virtual void  Awake (){
		anim_size = 4;
		StartCoroutine ( use_anims_co () );
	}

	public virtual void  Update (){
		recive_score();
		animate_rect();
	}
	
	public virtual void  OnGUI (){
		
		var _prefix = String.Empty;
		if ( give ){
			GUI.contentColor = Color.green;
			_prefix = "+";
		}
		else {
			GUI.contentColor = Color.red;
			_prefix = "-";	
		}
		int _font_size = ( int ) Mathf.Round ( 3 * Screen.height / Camera.main.fieldOfView / anim_size );
		GUI.skin.label.fontSize = _font_size;
		GUI.skin.label.font = FONT;
		GUI.Label ( text_r, ( _prefix + text ) );
		// GUI.skin is shared, so its label size is set back to 56 for other labels.
		GUI.skin.label.fontSize = 56;
	}
	
	public virtual void  recive_score (){
		Vector3 _vec3 = Camera.main.WorldToScreenPoint ( vec3 );
		// Screen points count y from the bottom while GUI rects count from the top, so y is
		// flipped; add_y then lifts the label.
		_vec3.y = Screen.height - _vec3.y + add_y;
		if ( awake_y != 0) awake_y = _vec3.y;
		
		// With a 600-pixel screen and a field of view of 60 this is 100, so the rect is 25 wide at
		// anim_size 4 and about 83 at 1.2.
		float size = Screen.height * 10 / Camera.main.fieldOfView;
		Rect _temp = new Rect (0f, 0f, 0f, 0f);
		_temp.width = size / anim_size;
		_temp.height = size / anim_size;
		_temp.x = _vec3.x - _temp.width / 2;
		_temp.y = _vec3.y - _temp.height / 2;
		text_r = _temp;
	}
	
	public virtual void  animate_rect (){
		// Shrinks from 4 toward 1.2. In a 0.02 s frame, that is 0.09.
		if ( anim_stage == 0 && anim_size > 1.2f ) anim_size -= Time.unscaledDeltaTime * 4.5f;
		if ( anim_stage == 2 ){
			// Unscaled time keeps the popup animating even while Time.timeScale is 0.
			add_y = Mathf.Lerp ( add_y, -80 ,  Time.unscaledDeltaTime / 1.1f);
			if ( anim_size < 5 ) anim_size += Time.unscaledDeltaTime * 10;
			else Destroy ( gameObject );
		}
	}
	
	public virtual IEnumerator  use_anims_co (){
		yield return new WaitForSeconds( 2.0f );
		anim_stage = 2;
	}

	public virtual void  Main (){}
}
