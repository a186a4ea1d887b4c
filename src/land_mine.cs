/*
 * Land mine with two skull renderers that show its warning state. open_skull_show beeps and shows
 * the open skull, and closed_skull_show switches back. Blow_up spawns particles, plays its sound
 * through the main camera and hits every collider within 3 units: it pushes rigidbodies, kills the
 * player, breaks walls and kills bots, then destroys the mine.
 */
using UnityEngine;

public class land_mine : MonoBehaviour {

	
	 Transform my_trans;
	
	public GameObject skull_open;
	public GameObject skull_closed;
	
	public AudioClip beep_FX;
	
	public GameObject blow_particle;
	public AudioClip blow_fx;
	
	player_move player_s;
	// Use this for initialization
	 void  Awake () {
		
		my_trans = transform;

		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		
		// Starts in the closed, non-warning look.
		skull_closed.renderer.enabled = true;
		skull_open.renderer.enabled = false;
		
	}
	
	public void open_skull_show()
	{
		
		audio.PlayOneShot(beep_FX,15);
		skull_open.renderer.enabled = true;
		skull_closed.renderer.enabled = false;
		
	}
	
	public void closed_skull_show()
	{
		skull_open.renderer.enabled = false;
		skull_closed.renderer.enabled = true;
		
	}
	
	public void Blow_up()
	{
		
		
		Instantiate(blow_particle,my_trans.position,Quaternion.identity);
		
		
		GameObject.Find("Main CameraA").audio.PlayOneShot(blow_fx,10);
		
		
		Collider[] hitColliders = Physics.OverlapSphere (my_trans.position, 3);
		
		
            for (int t = 0; t < hitColliders.Length; t++) {
                
				if(hitColliders[t].rigidbody){
				// The push origin is 2 units below the mine, so forces tilt upward. An object at
				// the mine centre gets (0,2,0) × 500 = (0,1000,0).
				Vector3 forw=  hitColliders[t].transform.position - (my_trans.position - new Vector3(0,2,0));
				hitColliders[t].rigidbody.AddForce(forw*500);
				}
				
				// The type checks sit outside the rigidbody check, so kills and breaks apply even
				// to colliders without a rigidbody.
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

		Destroy(gameObject);
		
	}
}
