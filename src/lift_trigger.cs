/*
 * Moves the parent platform 0.8 units, up or along x, 0.2 seconds after the player enters the
 * trigger, then lets it ease back after 1.2 seconds. end_lift tells player_move which direction
 * was used and holds its lifting flag for that time. Update lerps the platform toward the raised
 * or resting position every frame. Both positions come from the parent's position in Awake, so the
 * platform must start at rest.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class lift_trigger : MonoBehaviour
{
	Transform lift;
	player_move player_s;
	
	float lift_down_pos;
	float lift_up_pos;
	
	bool lifting;
	
	public bool up = true;
	public bool right;
	public bool left;
	
	public void Awake()
	{
		lift=transform.parent;
		
		// up is checked first and defaults to true, so right or left only take effect once up is
		// cleared.
		if(up)
		{
		lift_down_pos=lift.position.y;
		lift_up_pos=lift.position.y+0.8f;
		}
		else if(right)
		{
		lift_down_pos=lift.position.x;
		lift_up_pos=lift.position.x-0.8f;
		}
		else if(left)
		{
		lift_down_pos=lift.position.x;
		lift_up_pos=lift.position.x+0.8f;
		}
		
		
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
	}
	
	public IEnumerator OnTriggerEnter(Collider other)
	{
		// Entries that arrive during a lift or its 1.2 second hold are ignored.
		if(lifting)
			yield break;
		
		if(other.name=="Player_sphere")
		{
			yield return new WaitForSeconds(0.2f);
			lifting=true;
			StartCoroutine(end_lift());
		}
	}
	
	public virtual IEnumerator end_lift()
	{
		if(up)
			player_s.lift_up(0);
		else if(right)
			player_s.lift_up(1);
		else if(left)
			player_s.lift_up(2);
		player_s.lifting=true;
		yield return new WaitForSeconds(1.2f);
		player_s.lifting=false;
		lifting=false;
	}
	
	public void Update()
	{
		if(up)
		{
		if(lifting)
		{
			// Lerping from the current position with t = deltaTime*20 closes a fixed share of the
			// remaining gap each frame. At 60 fps t is about 0.33, so a 0.8 gap shrinks to about
			// 0.53, then 0.36, and so on. Below 20 fps t exceeds 1 and the platform snaps to the
			// target.
			float lerp=Mathf.Lerp(lift.position.y,lift_up_pos,Time.deltaTime*20);
			Vector3 updated_position=lift.position;
			updated_position.y=lerp;
			lift.position=updated_position;
		}
		else
		{
			float lerp=Mathf.Lerp(lift.position.y,lift_down_pos,Time.deltaTime*20);
			Vector3 updated_position=lift.position;
			updated_position.y=lerp;
			lift.position=updated_position;
		}
		}
		else if(right || left)
		{
			if(lifting)
		{
			float lerp=Mathf.Lerp(lift.position.x,lift_up_pos,Time.deltaTime*20);
			Vector3 updated_position=lift.position;
			updated_position.x=lerp;
			lift.position=updated_position;
		}
		else
		{
			float lerp=Mathf.Lerp(lift.position.x,lift_down_pos,Time.deltaTime*20);
			Vector3 updated_position=lift.position;
			updated_position.x=lerp;
			lift.position=updated_position;
		}
		}
	}
}
