/*
 * Plays one of three assigned click clips on this object's AudioSource, chosen by id 1, 2 or 3;
 * any other id plays nothing.
 */
using UnityEngine;

[System.Serializable]
public class gui_click : MonoBehaviour {
	
	#region Variables
	
	public AudioClip click1;
	public AudioClip click2;
	public AudioClip click3;
	
	#endregion
	
	#region Methods
	
	public virtual void play_click ( int _id) {
		if(_id == 1){
			audio.clip = click1;
			audio.Play();
		}else if(_id == 2){
			audio.clip = click2;
			audio.Play();
		}else if(_id == 3){
			audio.clip = click3;
			audio.Play();
		}
	}
	#endregion
}
