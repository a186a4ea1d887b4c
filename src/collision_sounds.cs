/*
 * Plays a random clip from sounds_fx on demand.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class collision_sounds : MonoBehaviour
{
	public List<AudioClip> sounds_fx = new List<AudioClip>();
	
	public void Start()
	{
	
	}
	
	public void PlayOneBump()
	{
		// Rounding a value between -0.4 and Count-1 gives indices 0 through Count-1; with 3 clips,
		// values from -0.4 to 2 round to 0, 1 or 2.
		float rand = Mathf.Round(Random.Range(-0.4f,sounds_fx.Count-1));
		audio.PlayOneShot(sounds_fx[(int)rand]);
	}
	
}
