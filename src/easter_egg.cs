/*
 * When the player sphere enters the trigger, waits `delay` seconds and then shows a three-line
 * comment at `fly_bot_trans` for `time` seconds through the player's comment_system. It then
 * destroys itself so it fires only once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class easter_egg : MonoBehaviour {

	public Transform fly_bot_trans;
	public List<string>lines = new List<string>();
	public int time = 6;
	public float delay;

	private  comment_system comment_s;

		
	// Use this for initialization
	 void  Awake () {

		comment_s = (comment_system)GameObject.Find("Player_sphere").GetComponent(typeof(comment_system));
	}

	 /// <summary>
	 /// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the wait does not block.
	 /// `lines` needs at least three entries.
	 /// </summary>
	 IEnumerator  OnTriggerEnter ( Collider other   ){

			if (other.name == "Player_sphere") {

			yield return  new WaitForSeconds (delay);
			
				comment_one cur_comment = comment_s.spawn_comment (fly_bot_trans, fly_bot_trans.position, "", (float)time);
				cur_comment.texts [0].text = lines [0];
				cur_comment.texts [1].text = lines [1];
				cur_comment.texts [2].text = lines [2];

			Destroy(gameObject);

		}
	}
		
	
}
