/*
 * Drives a spike through a four-stage cycle between start and end at 20 units per second, waiting
 * wait seconds after each arrival and then advancing stage. stage_controll runs first each frame
 * and overrides start_next from stage and pair, so move_f's own reset of start_next does not last.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class spike : MonoBehaviour {
	
	
	Transform my_trans;
	public Transform start;
	public Transform end;
	public bool move;
	
	[HideInInspector]
	public bool start_next;
	float dist_to_start;
	float dist_to_end;
	
	public int stage;
	public bool pair;
	public float wait;
	
	public spike () {
		move = true;
		wait = 1.0f;
	}
	
	public virtual void  Awake (){
		my_trans = transform;
		start_next = false;
	}

	public virtual void  Update (){
		stage_controll();
		if ( move ) StartCoroutine ( move_f () );
			
	}	
	
	public virtual IEnumerator  move_f (){
		if ( start_next ){
			my_trans.position = Vector3.MoveTowards (  my_trans.position, start.position, Time.deltaTime * 20 );
			dist_to_start = Vector3.Distance ( my_trans.position, start.position );
			if ( dist_to_start < 0.05f ){
				move = false;
				yield return new WaitForSeconds( wait );
				stage++;
				move = true;
				start_next = false;
			}
		}
		else {
			my_trans.position = Vector3.MoveTowards (  my_trans.position, end.position, Time.deltaTime * 20 );
			dist_to_end = Vector3.Distance ( my_trans.position, end.position );
			if ( dist_to_end < 0.05f ){
				move = false;
				yield return new WaitForSeconds( wait );
				stage++;
				start_next = true;
				move = true;
			}
		}
	}
	
	public virtual void  stage_controll (){
		if ( stage > 3 ) stage = 0;
		// Traced over stages 0 to 3, an unpaired spike goes start, start, end, start, and a paired
		// one goes end, start, start, start. A stage that targets where the spike already is just
		// adds another wait.
		if ( stage == 0 ){ 
			if ( pair ) start_next = false;
			else start_next = true;
		}
		else if ( stage == 1) start_next = true;
		else if ( stage == 2 ){
			if ( !pair ) start_next = false;
			else start_next = true;
		}
		else if ( stage == 3) start_next = true;
		 
	}
	
	public virtual void  Main (){}
}
