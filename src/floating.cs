/*
 * Keeps a rigidbody afloat after it enters a trigger tagged pool or water_surface. While the body
 * sits more than 0.7 below that trigger's height, Update pushes it up with a small random wobble,
 * and vertical speed is always clamped to the range -2 to 2.
 */
using UnityEngine;

[System.Serializable]
public class floating : MonoBehaviour {
	#region Variables

	private Transform my_trans;
	public float y_suface;
	public bool in_water;

	public float force = 5;

	public AudioClip splash_fx;
	#endregion
	
	#region Methods

	public virtual void Awake () {
		my_trans = transform;
	}

	public virtual void Update () {
		if(!in_water)return;
		// The random x and y terms each lie between -0.1 and 0.1, so the push drifts slightly
		// sideways and its upward part varies between 0.9 and 1.1 times force.
		if(!(my_trans.position.y >= y_suface-0.7f))
			rigidbody.AddForce((Vector3.up+new Vector3(Random.Range(-0.1f,0.1f),Random.Range(-0.1f,0.1f),0))*force);
		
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
	
	public virtual void OnTriggerExit ( Collider other) {
		if (other.tag == "pool")
			in_water = false;
	}

	#endregion
}
