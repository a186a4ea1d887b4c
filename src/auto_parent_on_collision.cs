/*
 * Objects with a rigidbody that enter this trigger become its children and ride along with it; on
 * exit they are released only if they are still parented here.
 */
using UnityEngine;

[System.Serializable]
public class auto_parent_on_collision : MonoBehaviour {

	#region Variables
	private Transform my_trans;
	#endregion
	
	#region Methods
	public virtual void Awake () {
		my_trans = transform;
	}

	public virtual void OnTriggerEnter (Collider other) {
		if(other.rigidbody)
			other.transform.parent = my_trans;
	}

	public virtual void OnTriggerExit (Collider other) {
		if(other.transform.parent == my_trans)
			other.transform.parent = null;
	}
	#endregion
}
