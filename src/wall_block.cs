/*
 * Makes a breakable block that breaks when hit with a relative speed above break_speed (5 by
 * default). Pressing G also breaks every wall_block at once. Breaking awards reward through
 * score_manager, spawns broaken_prefab and dust_fx, and passes three times the block's velocity to
 * any death_sphere on the spawned piece.
 */
using System;
using UnityEngine;

[System.Serializable]
public class wall_block : MonoBehaviour {
	
	Transform my_trans;
	score_manager score_manager_s;
	
	public GameObject dust_fx;
	public GameObject broaken_prefab;
	
	public float break_speed;
	public bool break_on_fall;
	public float wait;
	bool broaken;

	public int reward;
	
	public wall_block () {
		break_speed = 5.0f;
	}
	
	public virtual void  Awake (){
		my_trans = transform;
		score_manager_s = ( score_manager ) GameObject.Find ("Player_sphere").GetComponent (typeof(score_manager));
	}
	
	public virtual void  Update (){
		if ( Input.GetKeyDown (KeyCode.G) ) break_me ();
	}
	
	public virtual void  break_me (){
		// The broaken flag stops a second call in the same frame, before Destroy takes effect,
		// from scoring twice.
		if ( !broaken ){ 
			score_manager_s.send_score ( my_trans.position, reward, true );
			broaken = true;
			GameObject _temp = ( GameObject ) Instantiate (broaken_prefab, my_trans.position, my_trans.rotation);
			Instantiate (dust_fx, my_trans.position, my_trans.rotation);
			if ( rigidbody ){
				var _death_sphere = ( death_sphere ) _temp.GetComponent (typeof ( death_sphere ));
				if ( _death_sphere != null ) _death_sphere.set_speed ( rigidbody.velocity * 3 );
			}
		}
		Destroy (gameObject);
	}
	
	public virtual void  OnCollisionEnter ( Collision collision  ){
		if ( collision.relativeVelocity.magnitude > break_speed ) break_me ();
	}

	public virtual void  Main (){}
}
