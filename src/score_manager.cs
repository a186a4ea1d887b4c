/*
 * Spawns a one_score popup for an amount gained or lost and applies it to the in_game_gui total on
 * the player sphere; it does nothing in scene 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class score_manager : MonoBehaviour {
	
	public GameObject score_prefab;
	public in_game_gui gui_s;
	
	public score_manager () {}
	
	public virtual void  Awake (){
		gui_s = ( in_game_gui ) GameObject.Find ( "Player_sphere" ).GetComponent ( typeof ( in_game_gui ) );
	}
	
	public virtual void  send_score ( Vector3 _vec3, int _act_score, bool _give  ){
		if ( Application.loadedLevel == 0 ) return;
		GameObject _instance = ( GameObject ) Instantiate ( score_prefab, _vec3, Quaternion.identity );
		var _one_score_s = ( one_score ) _instance.GetComponent ( typeof ( one_score ) );
		_one_score_s.vec3 = _vec3;
		_one_score_s.text = _act_score.ToString ();
		_one_score_s.give = _give;
		
		if ( _give ) gui_s.actual_score += _act_score;
		else {
			gui_s.actual_score -= _act_score;
			// Losses clamp at zero: a total of 10 minus 25 becomes 0, not -15.
			if ( gui_s.actual_score < 0 ) gui_s.actual_score = 0;
		}
	}

	public virtual void  Main (){}
}
