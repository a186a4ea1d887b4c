/*
 * Plays a randomly chosen clip from click_sounds as a one-shot.
 */
using UnityEngine;

[System.Serializable]
public class gui_fx : MonoBehaviour {

	#region Variables

	public AudioClip[] click_sounds;

	#endregion
	
	#region Methods

	public virtual void gui_click () {
		// Both bounds are ints, so the int overload returns 0 to Length-1 and the rounding leaves
		// the value unchanged.
		float selected = Mathf.Round(Random.Range(0,click_sounds.Length));
		audio.PlayOneShot(click_sounds[(int)selected], 1);
	}
	#endregion
}
