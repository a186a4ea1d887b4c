/*
 * Child trigger of a projectile. It sets the parent projectile's target to any rigidbody that
 * enters, so the parent homes in on it. Awake needs a parent carrying a projectile component.
 */
using UnityEngine;

public class projectile_homing : MonoBehaviour {
	
	projectile projectile_s;
	
	// Use this for initialization
	void  Awake () {
		projectile_s = (projectile)transform.parent.gameObject.GetComponent(typeof(projectile));
	}
	


	void OnTriggerEnter(Collider other){

		// The latest rigidbody to enter replaces any earlier target.
		if(other.rigidbody)
			projectile_s.target = other.transform;
	}
}
