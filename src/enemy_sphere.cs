/*
 * Drives a spiked sphere enemy through its rigidbody. It patrols between two waypoints until it
 * has seen the object named Player_sphere long enough, then extends its spikes and repeatedly
 * jumps and lunges at it. A coroutine started in Start refreshes player_visible every 0.2 to 0.5
 * seconds, and Update and attack read that flag. All behaviour is skipped while the player is over
 * 50 units away.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class enemy_sphere : MonoBehaviour {
	
	Transform my_trans;
	
	public Transform left_wp;
	public Transform right_wp;
	
	
	float dist_to_left;
	float dist_to_right;
	
	bool  go_left;
	
	
	Transform player_trans;
	
	float player_spot_timmer;
	
	public bool  player_visible;
	public bool player_spotted;
	
	
	public Transform 	spikes;
	
	private float attack_timmer;
	private bool  can_attack;
	private float jump_timmer;
	
	//--------------------
	public void Awake () {
		
		my_trans = transform;
		player_trans = GameObject.Find("Player_sphere").transform;
	}
	
	public void Start(){
		
		StartCoroutine(is_player_visible_co());
		
	}
	
	
	
	public void Update () {
		
		if(player_trans != null && Vector3.Distance(my_trans.position, player_trans.position) > 50)
			return;
		
		if(!player_spotted){
		
			is_spotted();
			limit_speed(5);
			left_right_patrol(go_left);
			
			if(go_left){
				
				dist_to_left = Vector3.Distance(my_trans.position, left_wp.position);
				
				if(dist_to_left < 1)
					go_left = false;
				
			}else{
			
				dist_to_right = Vector3.Distance(my_trans.position, right_wp.position);
				
				if(dist_to_right < 1)
					go_left = true;
				
			}
			
		}else{
		
			attack_ready();
			limit_speed(30);
			
			if(can_attack)
				attack_jump();
			
		}
		
		
	}
	
	//-------
	
	public void left_right_patrol(bool _left){
	
		if(_left)
			rigidbody.AddForce(Vector3.right * 4);
		else
			rigidbody.AddForce(Vector3.left * 4);
		
	}
	
	//---
	
	public void limit_speed(float _limit){
	
		// The x component is clamped both ways, but y only from above, so falling speed is not
		// capped; e.g. limit 5 turns (8,-12,0) into (5,-12,0).
		if(rigidbody.velocity.x > _limit){
			Vector3 vel = rigidbody.velocity;
			vel.x = _limit;
			rigidbody.velocity = vel;
		}
		
		if(rigidbody.velocity.x < -_limit){
			Vector3 vel = rigidbody.velocity;
			vel.x = -_limit;
			rigidbody.velocity = vel;
		}
		
		if(rigidbody.velocity.y > _limit){
			Vector3 vel = rigidbody.velocity;
			vel.y = _limit;
			rigidbody.velocity = vel;
		}
		
		
	}
	//--
	
	
	
	public IEnumerator is_player_visible_co(){
		
		while(true){
			
			
			yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));
			
			if(player_trans == null) continue;
			
			//if player is visible -> player spot timmer plus
			RaycastHit hit = new RaycastHit();
			
			
			//detect visible
			if(Physics.Linecast(my_trans.position, player_trans.position, out hit))
				
				if(hit.transform.gameObject.name == "Player_sphere")
					
					if(Vector3.Distance(my_trans.position, player_trans.position) < 20 )
						player_visible = true;
					else
						player_visible = false;
				
				else
					player_visible = false;
			
			else
				player_visible = false;
			
			
			
		}
		
	}
	//--
	
	public void is_spotted(){
	
		// Spotting is one-way, so spikes_out runs at most once.
		if(player_spotted)
			return;
		
		// The timer rises while the player is visible and falls otherwise, floored at 0, so it
		// needs more than 1.5 s of net sight; e.g. 1 s seen, 0.5 s hidden, then 1 s seen reaches
		// exactly 1.5, which is not yet enough.
		if(player_visible){
		
			player_spot_timmer += Time.deltaTime;

			if(player_spot_timmer > 1.5f){
				
				player_spotted = true;
				spikes_out();
			}
			
		}else
			player_spot_timmer -= Time.deltaTime;
		
		if(player_spot_timmer < 0)
			player_spot_timmer = 0;
	}
	
	//--
	
	public void spikes_out(){
	
		spikes.localScale = new Vector3(59, 59, 59);
		
		SphereCollider my_S_coll = (SphereCollider)gameObject.collider;
		
		my_S_coll.radius = 0.65f; 
	}
	
	//--
	
	public void attack_ready(){
	
		attack_timmer += Time.deltaTime;
		
		// Every 0.3 s while no lunge is pending, this pushes up once and arms can_attack.
		if(attack_timmer > 0.3f && !can_attack){
		
			rigidbody.AddForce(Vector3.up * 340);
			can_attack = true;
			attack_timmer = 0;
		}
	}
	
	//--
	
	public void attack_jump(){
	
		jump_timmer += Time.deltaTime;
		
		// can_attack is cleared only if the lunge actually fires on a visible player; otherwise
		// the next 1.2 s cycle retries.
		if(jump_timmer > 1.2f){
		
			jump_timmer = 0;
			attack();
		}
		
	}
	
	//--
	
	public void attack(){
	
		if(!player_visible || player_trans == null) return;
		
		Vector3 dir = player_trans.position - my_trans.position;
		
		// Dividing by the distance gives a force of magnitude 1200 at any range; e.g. a player 10
		// units away gives dir of length 10, scaled down to 1200.
		rigidbody.AddForce(dir * 1200 / Vector3.Distance(player_trans.position, my_trans.position));
		can_attack = false;
		
	}
	
}
