/*
 * Pushes any rigidbody that hits the shield away from the shield's centre.
 */
using System;
using UnityEngine;

[System.Serializable]
public class shield : MonoBehaviour {
	
	public Transform my_trans;
	public player_move player_s;
	
	public virtual void  Awake (){
		my_trans = transform;	
		
		player_s = ( player_move ) GameObject.Find ("Player_sphere").GetComponent (typeof(player_move));
	}
	
	public virtual void  OnCollisionEnter ( Collision other  ){
		if ( other.gameObject.rigidbody ){
			Vector3 _direction = other.transform.position - my_trans.position;
			float _body_speed = other.gameObject.rigidbody.velocity.magnitude;
			print ( _body_speed );
			if ( _body_speed < 2 ) _body_speed = 2;
			// The direction is not normalised, so hits farther from the centre push harder. A slow
			// body counts as speed 2, so at distance 1 the force is 300.
			other.gameObject.rigidbody.AddForce ( _direction * 150 * _body_speed );
		}
	}
	
	public virtual void  Main (){}
}
