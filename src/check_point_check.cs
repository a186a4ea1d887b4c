/*
 * Destroys its game object two seconds after Awake, through a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class check_point_check : MonoBehaviour {

	public virtual void Awake(){
		StartCoroutine(Delayed_Destroy());
	}

	public virtual IEnumerator Delayed_Destroy() {
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
		yield break;
	}
}
