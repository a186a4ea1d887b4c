/*
 * Runs a cart between start and end at a constant speed with a 1 s stop at each end, spinning
 * every wheel about its local y axis while it moves. Because move is public, clearing it from
 * elsewhere halts the cart.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class rail_cart : MonoBehaviour {
	
	Transform my_trans;
	public Transform start;
	public Transform end;
	public bool move;
	
	[HideInInspector]
	public bool start_next;
	float dist_to_start;
	float dist_to_end;
	public float speed;
	
	public Transform[] whells;
	
	public rail_cart () {
		move = true;
	}
	
	public virtual void  Awake (){
		my_trans = transform;
		start_next = false;
	}

	public virtual void  Update (){
		if ( move ) StartCoroutine ( move_f () );
	}	
	
	public virtual IEnumerator  move_f (){
		if ( start_next ){
			my_trans.position = Vector3.MoveTowards (  my_trans.position, start.position, Time.deltaTime * speed );
			dist_to_start = Vector3.Distance ( my_trans.position, start.position );
			
			foreach ( Transform whell in whells ){
				// Wheels turn at speed × 100 degrees per second, for example 200 at speed 2, and
				// the sign reverses with the direction.
				whell.Rotate ( 0, speed * Time.deltaTime * 100, 0 );
			}
			
			// The 0.05 tolerance ends each leg; move stays false for the 1 s wait so Update starts
			// no extra steps.
			if ( dist_to_start < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 1.0f );
				move = true;
				start_next = false;
			}
		}
		else {
			my_trans.position = Vector3.MoveTowards (  my_trans.position, end.position, Time.deltaTime * speed );
			dist_to_end = Vector3.Distance ( my_trans.position, end.position );
			
			foreach ( Transform whell in whells ){
				whell.Rotate ( 0, -speed * Time.deltaTime * 100, 0 );
			}
			
			if ( dist_to_end < 0.05f ){
				move = false;
				yield return new WaitForSeconds( 1.0f );
				start_next = true;
				move = true;
			}
		}
	}
	
	
	
	public virtual void  Main (){}
}
