/*
 * Slides a separate shield transform between this object's position and end_pos at speed units per
 * second (2 by default). It pauses 0.5 s at each end and swaps direction through start_next.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class shield_move : MonoBehaviour {
	
	Transform start_pos;
	public Transform end_pos;
	public Transform shield;
	bool move;
	
	public bool start_next;
	
	public float speed;
	
	public shield_move () {
		move = true;
		speed = 2.0f;
	}
	
	public virtual void  Awake (){
		// Holds the Transform itself, so the start point follows this object if it moves.
		start_pos = transform;
	}
	
	public virtual void  Update (){
		// A new move_f each frame advances one step; move stays false during the pause.
		if ( move ) StartCoroutine ( move_f () );
	}
	
	public virtual IEnumerator  move_f (){
		if ( start_next ){
			shield.position = Vector3.MoveTowards (  shield.position, start_pos.position, Time.deltaTime * speed );
			float dist_to_start = Vector3.Distance ( shield.position, start_pos.position );
			if ( dist_to_start < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 0.5f );
				move = true;
				start_next = false;
			}
		}
		else {
			shield.position = Vector3.MoveTowards (  shield.position, end_pos.position, Time.deltaTime * speed );
			float dist_to_end = Vector3.Distance ( shield.position, end_pos.position );
			if ( dist_to_end < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 0.5f );
				start_next = true;
				move = true;
			}
		}
	}

	public virtual void  Main (){}
}
