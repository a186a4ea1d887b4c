/*
 * Plays the first assigned clip, waits out its length, then plays the second if there is one, and
 * repeats this forever in a coroutine on this object's AudioSource.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ambient_music : MonoBehaviour {

	#region Variables

	public AudioClip[] ambient_songs;

	#endregion
	
	#region Methods

	public virtual void Start () {
		// Detached from its parent so it no longer follows that transform.
		transform.parent = null;
		StartCoroutine(Play_ambient_music_co());
	}

	public virtual IEnumerator Play_ambient_music_co () {
		while(true){
			audio.clip = ambient_songs[0];
			audio.Play();
			yield return new WaitForSeconds(audio.clip.length);
			// Only indices 0 and 1 are read, so clips after the second are never played.
			if(ambient_songs.Length > 1){
				audio.clip = ambient_songs[1];
				audio.Play();
				yield return new WaitForSeconds(audio.clip.length);
			}else{
				audio.Play();
			}
		}
	}
	#endregion
}
