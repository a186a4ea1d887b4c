/*
 * Sets the Animator's walk flag each frame: true while A or D is held, false otherwise.
 */
using System;
using UnityEngine;

[System.Serializable]
public class human_move : MonoBehaviour {
	
	Animator animator; // Reference to player's animator component.
	
	public human_move () {}
	
	public virtual void Awake () {
		// Expects an Animator on the same GameObject.
		animator = ( Animator ) gameObject.GetComponent ( typeof ( Animator ) );
	}
	
	public virtual void  Update (){
		if ( Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.D) ) animator.SetBool ( "walk", true );
		else animator.SetBool ( "walk", false );
				
	}
	
	

	public virtual void  Main (){}
}
