/*
 * Destroys its game object timmer seconds after Awake (3 by default), through a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class destroy_delay : MonoBehaviour {

	public float timmer = 3;

	public virtual void Awake () {
		StartCoroutine(destroy_me());
	}
	
	public virtual IEnumerator destroy_me () {
		yield return new WaitForSeconds(timmer);
		Destroy(gameObject);
		yield break;
	}
}
