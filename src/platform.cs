/*
 * Moves a platform back and forth between start and end at a constant speed, pausing wait seconds
 * (1.2 by default) at each end. It publishes its horizontal speed in fake_velocity for other code.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class platform : MonoBehaviour {
	
	Transform my_trans;
	public Transform start;
	public Transform end;
	bool move;
	
	float dist_to_start;
	float dist_to_end;
	public float speed;
	public float wait;
	
	public bool start_next;

	[HideInInspector]
	public float fake_velocity;
	float last_x;
	
	public platform () {
		move = true;
		wait = 1.2f;
	}
	
	public virtual void  Awake (){
		move = true;
		my_trans = transform;
		
		StartCoroutine ( calc_vel_co () );
	}

	public virtual void  Update (){
		// Each frame a fresh move_f takes one step; move is cleared during the pause so no steps
		// start then.
		if ( move ) StartCoroutine ( move_f () );
	}	
	
	public virtual IEnumerator  move_f (){
		if ( start_next ){
			my_trans.position = Vector3.MoveTowards (  my_trans.position, start.position, Time.deltaTime * speed );
			dist_to_start = Vector3.Distance ( my_trans.position, start.position );
			if ( dist_to_start < 0.05f ){
				move = false;
				yield return new WaitForSeconds( wait );
				move = true;
				start_next = false;
			}
		}
		else {
			my_trans.position = Vector3.MoveTowards (  my_trans.position, end.position, Time.deltaTime * speed );
			dist_to_end = Vector3.Distance ( my_trans.position, end.position );
			if ( dist_to_end < 0.05f ){
				move = false;
				yield return new WaitForSeconds( wait );
				start_next = true;
				move = true;
			}
		}
	}
	
	public virtual void  calc_fake_vel (){
		// Example: a rise of 0.05 in x over a 0.02 s frame gives 2.5.
		fake_velocity = ( my_trans.position.x - last_x ) / Time.deltaTime;
	}
	
	public virtual IEnumerator  calc_vel_co (){
		while (true) {
			// The x is saved before the yield and compared after it, so the difference spans
			// exactly one frame.
			last_x = my_trans.position.x;
			yield return null;
			calc_fake_vel();
		}
	}

	public virtual void  Main (){}
}
