/*
 * Keeps a rigidbody floating after it enters a trigger tagged pool or water_surface. Update pushes
 * it up while it sits below that trigger's height plus minus, and clamps vertical speed to the
 * range -2 to 2.
 */
using UnityEngine;

[System.Serializable]
public class buoy : MonoBehaviour {
	#region Variables

	private Transform my_trans;
	public float y_suface;
	public bool in_water;

	public float force = 5;

	public AudioClip splash_fx;
	public float minus;
	#endregion
	
	#region Methods

	public virtual void Awake () {
		my_trans = transform;
	}

	public virtual void Update () {
		if(!in_water)return;
		// Example: with the surface at 0 and minus 0.5, the push continues until y reaches 0.5.
		if(!(my_trans.position.y >= y_suface + minus))
			rigidbody.AddForce(Vector3.up*force);
		
		if(rigidbody.velocity.y > 2 )
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 2, rigidbody.velocity.z);
		if(rigidbody.velocity.y < -2 )
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, -2, rigidbody.velocity.z);
	}
	
	public virtual void OnTriggerEnter ( Collider other) {
		if (other.tag == "pool" || other.tag == "water_surface"){
			y_suface = other.transform.position.y;
			if(!in_water){
				audio.PlayOneShot(splash_fx, 10);
				in_water = true;
			}
		}
	}
	
	/// <summary>
	/// Only leaving a pool trigger clears in_water; leaving a water_surface trigger leaves it set.
	/// </summary>
	public virtual void OnTriggerExit ( Collider other) {
		if (other.tag == "pool")
			in_water = false;
	}

	#endregion
}
