/*
 * Gives the rigidbody one push on Awake, each axis a random whole number from 0 to 99, since
 * integer Range excludes its maximum.
 */
using System;
using UnityEngine;

[System.Serializable]
public class random_force : MonoBehaviour {
	
	public random_force () {}
	
	public virtual void  Awake (){
		rigidbody.AddForce ( new Vector3 ( UnityEngine.Random.Range ( 0, 100 ) , UnityEngine.Random.Range ( 0, 100 ) , UnityEngine.Random.Range ( 0, 100 ) ) );
	}

	public virtual void  Main (){}
}
