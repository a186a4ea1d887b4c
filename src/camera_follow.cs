/*
 * Makes the camera trail the player sphere each frame, easing its x, and its y plus 1.5, toward
 * the player. In perspective mode it yaws slightly toward the player; in orthographic mode it
 * holds its yaw at 180 degrees.
 */
using System;
using UnityEngine;

[System.Serializable]
public class camera_follow : MonoBehaviour {
	
	Transform my_trans;
	Transform player_trans;
	player_move player_s;
	
	float def_z;
	
	public float test;
	public float lean_test;
	
	public camera_follow () {
		test = 4;
		lean_test = 1;
	}
	
	public virtual void  Awake (){
		my_trans = transform;
		// Detached so a moving parent no longer carries the camera along.
		my_trans.parent = null;
		def_z = my_trans.position.z;
		player_trans = GameObject.Find ("Player_sphere").transform;
		player_s = ( player_move ) GameObject.Find ("Player_sphere").GetComponent (typeof(player_move));
	
	}
	
	public virtual void  Update (){
		
		// At 60 fps the factor is about 0.067, so each frame closes roughly 7% of the remaining
		// gap.
		float _x_to = Mathf.Lerp ( my_trans.position.x, player_trans.position.x, Time.deltaTime * 4 );
		var temp_pos = my_trans.position;
		temp_pos.x = _x_to;
		my_trans.position = temp_pos;
		
		float _y_to = Mathf.Lerp ( my_trans.position.y, player_trans.position.y + 1.5f, Time.deltaTime * 4 );
		temp_pos = my_trans.position;
		temp_pos.y = _y_to;
		my_trans.position = temp_pos;
		
		if ( !Camera.main.orthographic ) lean_angle ();
		else {
			var temp_angle = my_trans.eulerAngles;
			temp_angle.y = 180;
			my_trans.eulerAngles = temp_angle; 
		}
	}
	
	public virtual void  lean_angle (){
		var _direction = my_trans.InverseTransformPoint ( player_trans.position );
		// Gives the player's horizontal bearing in the camera's own frame, and the turn rate
		// scales with it.
		float _angle = Mathf.Atan2 ( _direction.x, _direction.z ) * Mathf.Rad2Deg;
		my_trans.Rotate (0, _angle * Time.deltaTime * 2, 0);
		
		// Keeps the yaw between 176 and 184 degrees around the 180-degree facing.
		if ( my_trans.eulerAngles.y > 180 + 4 ) {
			var temp_angle = my_trans.eulerAngles;
			temp_angle.y = 180 + 4;
			my_trans.eulerAngles = temp_angle;
		}
		if ( my_trans.eulerAngles.y < 180 - 4 ){
			var temp_angle = my_trans.eulerAngles;
			temp_angle.y = 180 - 4;
			my_trans.eulerAngles = temp_angle;
		}
	}
	
	public virtual void  Main (){}
}
