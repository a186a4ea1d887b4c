/*
 * Fan hazard. Any rigidbody entering the trigger is pushed away from a point 2 units from the fan,
 * then a side effect is applied by object type: the player loses 50 health with sparks, breakable
 * walls break and fly bots are killed. The direction flags are checked in the order left, right,
 * up, with a default for when none is set.
 */
using UnityEngine;

public class fan_trigger : MonoBehaviour {
	
	private player_move player_s;
	
	private Transform my_trans;
	
	public GameObject sparks;
	
	public bool left;
	public bool right;
	public bool up;
	
	
	// Use this for initialization
	void  Awake (){
		
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		my_trans = transform;
	}
	


	void OnTriggerEnter(Collider other){

		if(other.rigidbody){
			Vector3 forw= new Vector3(0,0,0);
			// The push origin is the fan position minus an offset. "left" puts it 2 units toward
			// +x, "right" 2 toward -x, "up" 2 above and the default 2 below.
			if(left)
				forw = other.transform.position - (my_trans.position - new Vector3(-2,0,0));
			else if(right)
				forw = other.transform.position - (my_trans.position - new Vector3(2,0,0));
			else if(up)
				forw = other.transform.position -( my_trans.position - new Vector3(0,-2,0));
			else
				forw = other.transform.position -( my_trans.position - new Vector3(0,2,0));
				
			// For an object at the fan centre with `left` set, the offset is (-2,0,0), so the
			// force is (-1000,0,0).
			other.rigidbody.AddForce(forw*500);
			
				if(other.name == "Player_sphere") { 
					Instantiate(sparks,other.transform.position,Quaternion.identity);
					print(1);
					player_s.player_health-=50;
					
				} else if(other.tag == "breakable"){
					
					wall_block wall_block_s =  (wall_block)other.gameObject.GetComponent(typeof(wall_block));
					wall_block_s.break_me();
					
				}else if(other.name == "fly_bot"){
					
					fly_bot_behave fly_bot_behave_s =  (fly_bot_behave)other.gameObject.GetComponent(typeof(fly_bot_behave));
					
					// Health is zeroed before die() so that die takes its death branch.
					fly_bot_behave_s.health = 0;
					fly_bot_behave_s.die();
				}
		
			}
		}
}
