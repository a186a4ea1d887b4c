/*
 * Drives a mine that shuttles between start and end, pausing 0.5 s at each, and explodes on its
 * first collision. The blast spawns particle_fx and checks every collider within 3 units: it kills
 * the player sphere, breaks breakable wall_blocks, and zeroes and kills fly_bot objects. It then
 * plays the sound on the Main CameraA audio source and destroys the mine.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mine : MonoBehaviour {
	
	Transform my_trans;
	public Transform start;
	public Transform end;
	bool move;
	
	float dist_to_start;
	float dist_to_end;
	public float speed;
	
	player_move player_s;
	Transform player_trans;
	
	public bool start_next;
	
	public GameObject particle_fx;
	public AudioClip explosion_sound_fx;
	
	public mine () {
		move = true;
	}
	
	public virtual void  Awake (){
		move = true;
		my_trans = transform;
		
		player_s = ( player_move ) GameObject.Find ("Player_sphere").GetComponent (typeof ( player_move) );
		player_trans = GameObject.Find ("Player_sphere").transform;
		
	}
	
	public virtual void  Update (){
		// A new move_f starts every frame, and its code up to the first yield runs at once, so
		// each call moves one step. Clearing move on arrival stops new steps during the pause.
		if ( move ) StartCoroutine ( move_f () );
	}
	
	public virtual IEnumerator  move_f (){
		if ( start_next ){
			// Lerp covers a fixed fraction of the remaining gap, so the mine slows near each end;
			// at speed 2 and 60 fps it moves about 3% per frame.
			my_trans.position = Vector3.Lerp (  my_trans.position, start.position, Time.deltaTime * speed );
			dist_to_start = Vector3.Distance ( my_trans.position, start.position );
			if ( dist_to_start < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 0.5f );
				move = true;
				start_next = false;
			}
		}
		else {
			my_trans.position = Vector3.Lerp (  my_trans.position, end.position, Time.deltaTime * speed );
			dist_to_end = Vector3.Distance ( my_trans.position, end.position );
			if ( dist_to_end < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 0.5f );
				start_next = true;
				move = true;
			}
		}
	}
	
	public virtual void  OnCollisionEnter ( Collision collision  ){
		Instantiate( particle_fx, my_trans.position, Quaternion.identity );
		Collider[] _cols = Physics.OverlapSphere ( my_trans.position, 3 );
		for ( int i = 0; i < _cols.Length; i++ ){
				if ( _cols[i].gameObject.name == "Player_sphere" ) player_s.die ( true );
				else if ( _cols[i].gameObject.tag == "breakable" ){
					wall_block _break = ( wall_block ) _cols[i].gameObject.GetComponent ( typeof ( wall_block ) );
					_break.break_me();
				}
				else if ( _cols[i].gameObject.name == "fly_bot" ){
					fly_bot_behave _fly_bot = ( fly_bot_behave ) _cols[i].gameObject.GetComponent ( typeof ( fly_bot_behave ) );
					_fly_bot.health = 0;
					_fly_bot.die ();
				}
		}
		GameObject.Find ("Main CameraA").audio.PlayOneShot ( explosion_sound_fx, 10.0f ); 
		Destroy( gameObject );
	}

	public virtual void  Main (){}
}
