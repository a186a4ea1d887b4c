/*
 * Moves a bullet each frame in one of three modes, picked in order: homing on `target`, travelling
 * to or along `target_vec3` while sinking, or flying straight along its own forward axis. When it
 * touches a trigger it damages the player, breaks walls or sets off gas tanks, and pushes any
 * rigidbody it hits. Awake starts a 3-second timer that destroys the bullet whatever else happens.
 */
using UnityEngine;
using System.Collections;

public class bullet_script : MonoBehaviour
{
	public Transform target;
	public Vector3 target_vec3;
	public bool directional;
	
	[HideInInspector] public Transform my_trans;

	public bullet_script ()
{
		// The zero vector means "no point set". Update then falls through to straight forward
		// flight, so a point exactly at the world origin can never be used as a destination.
		target_vec3 = new Vector3(0,0,0);
	}

	// Use this for initialization
	void  Awake (){
		
		my_trans = transform;
		
		StartCoroutine ( self_destruct_co () );
	}

	
	// Update is called once per frame
	void  Update (){
		
		//to shoot player		
		if(target != null)
			my_trans.position = Vector3.MoveTowards(my_trans.position,target.position,Time.deltaTime*30);
		else if (target_vec3 != new Vector3(0,0,0)){
			
			if(!directional){
				my_trans.position = Vector3.MoveTowards(my_trans.position,target_vec3,Time.deltaTime*30);
				// The 2 units/s drop is applied after MoveTowards, so the bullet sags below its
				// straight path. It reaches the point only when the 0.1 distance check lines up.
				float height = my_trans.position.y - 2*Time.deltaTime;
				my_trans.position = new Vector3(my_trans.position.x,height,my_trans.position.z);
				
			
				if(Vector3.Distance(my_trans.position,target_vec3) < .1f)
					StartCoroutine(target_reached());
			}
			else{
				// In directional mode `target_vec3` is a velocity direction, not a point, so speed
				// scales with its length. For example, a unit vector gives 30 units/s.
				my_trans.position = my_trans.position + target_vec3*Time.deltaTime*30;
				float height = my_trans.position.y - 2*Time.deltaTime;
				my_trans.position = new Vector3(my_trans.position.x,height,my_trans.position.z);
			}
						
		}
		else if(target == null && target_vec3 == new Vector3(0,0,0))
			my_trans.position = my_trans.position +  my_trans.forward*Time.deltaTime*30;
		
			
		
		
	}
	
	public virtual IEnumerator target_reached ()
{
		yield return new WaitForSeconds(.2f);
		Destroy(gameObject);
	}
	
	void OnTriggerEnter(Collider other){
				
			if(other.gameObject.name == "Player_sphere") {
				
				player_move player_move_s = (player_move)other.gameObject.GetComponent(typeof(player_move));
			
			
				// Each bullet removes 8 health from the player and is then destroyed.
				player_move_s.player_health-=8;
				Destroy(gameObject);
				
				
			}else if(other.gameObject.tag == "breakable"){
				
				wall_block wall_block_s =  (wall_block)other.gameObject.GetComponent(typeof(wall_block));
				wall_block_s.break_me();
				Destroy(gameObject);
				
			}else if(other.gameObject.name == "gas_tank"){
				
				gas_tank gas_tank_s = (gas_tank)other.gameObject.GetComponent(typeof(gas_tank));
				gas_tank_s.blow_up();
				
				
			}
			
			// This push runs after, and apart from, the checks above, so the player and gas tanks
			// are pushed too. The force is the offset times 120, so an object 1 unit away gets a
			// force of 120.
			if(other.gameObject.rigidbody) {
				
				Vector3 forw=  other.transform.position - my_trans.position;
				
				
				other.gameObject.rigidbody.AddForce(forw*120);
			}
						
		}
	
	public virtual IEnumerator self_destruct_co ()
{
		
		// Fixed 3-second lifetime for bullets that never hit anything.
		yield return new WaitForSeconds(3);
		
		Destroy(gameObject);
	}
}
