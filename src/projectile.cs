/*
 * Flies forward at `speed` each frame, turning to face `target` when projectile_homing has set
 * one. On any collision it spawns particles and affects every rigidbody within 1 unit: it pushes
 * it, kills the player, breaks walls and kills bots, then destroys itself.
 */
using UnityEngine;

public class projectile : MonoBehaviour {
	Transform my_trans;
	
	Transform camera_trans;
	public float speed;
	public GameObject particle_fx;
	public AudioClip blow_fx;
	
	player_move player_s;
	
	[HideInInspector] public Transform target;
	// Use this for initialization
	 void  Awake () {
		
		my_trans = transform;
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		
		camera_trans = GameObject.Find("Main CameraA").transform;
	}
	
	void  Update () {
		
		if(target!=null)
			my_trans.LookAt(target);
		// LookAt runs before the move, so homing turns the projectile fully toward the target each
		// frame with no turn rate limit.
		my_trans.position = my_trans.position + my_trans.forward*Time.deltaTime*speed;
	}
	
	void OnCollisionEnter(Collision collision) {
		
		
		Instantiate(particle_fx,my_trans.position,Quaternion.identity);
		
		
		Collider[] hitColliders = Physics.OverlapSphere (my_trans.position, 1);
		
		
            for (int t = 0; t < hitColliders.Length; t++) {
                
				// Here the type checks sit inside the rigidbody check, so only colliders with a
				// rigidbody are damaged. The push is the offset from the blast centre times 300.
				if(hitColliders[t].rigidbody){
				Vector3 forw=  hitColliders[t].transform.position - (my_trans.position);
				hitColliders[t].rigidbody.AddForce(forw*300);
				
				if (hitColliders[t].gameObject.name == "Player_sphere") {
				
				player_s.die(true);
				
				} else if (hitColliders[t].gameObject.tag == "breakable") {
				
					wall_block wall_block_s =  (wall_block)hitColliders[t].gameObject.GetComponent(typeof(wall_block));
					wall_block_s.break_me();

				}
				else if (hitColliders[t].gameObject.name == "fly_bot") {
				
				fly_bot_behave fly_bot_behave_s =  (fly_bot_behave)hitColliders[t].gameObject.GetComponent(typeof(fly_bot_behave));
				fly_bot_behave_s.health = 0;
				fly_bot_behave_s.die();
					

				}
				}
            }

		
		// The projectile is removed after its first collision, whatever it hit.
		Destroy(gameObject);
	}
	
}
