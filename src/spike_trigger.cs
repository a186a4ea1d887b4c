/*
 * Makes the parent spike a hazard only while its start_next is false, that is while it heads to or
 * waits at its end point. In that state the player sphere dies, breakable wall_blocks break, and
 * fly_bot objects get zero health and die.
 */
using System;
using UnityEngine;

[System.Serializable]
public class spike_trigger : MonoBehaviour {
	
	Transform my_trans;
	spike spike_s;
	player_move player_s;
	
	public spike_trigger(){}
	
	public virtual void  Awake (){
		// Reads the spike component on the direct parent object.
		spike_s = ( spike )  transform.parent.gameObject.GetComponent (typeof(spike));
		player_s = ( player_move ) GameObject.Find ("Player_sphere").GetComponent (typeof(player_move));
		my_trans = transform;
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if ( spike_s.start_next ) return;
		else if ( other.name == "Player_sphere" ) player_s.die ( true );
		else if ( other.gameObject.tag == "breakable" ){
			wall_block _break = ( wall_block ) other.gameObject.GetComponent ( typeof ( wall_block ) );
			_break.break_me();
		}
		else if ( other.gameObject.name == "fly_bot" ){
			fly_bot_behave _fly_bot = ( fly_bot_behave ) other.gameObject.GetComponent ( typeof ( fly_bot_behave ) );
			_fly_bot.health = 0;
			_fly_bot.die ();
		}
	}

	public virtual void  Main (){}
}
