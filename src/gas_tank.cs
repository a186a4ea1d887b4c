/*
 * Makes a tank that reacts to hard hits. The first impact faster than 7 sets it on fire, and a
 * second hard impact or the end of a 3.5 second wait blows it up. The explosion kills the player,
 * breaks blocks tagged breakable and kills fly_bot objects within radius 3. It then awards 100
 * score at the tank's position and destroys the tank.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class gas_tank : MonoBehaviour
{
	Transform my_trans;
	
	Transform player_trans;
	player_move player_s;
	
	public GameObject particle_blow_fx;
	
	public GameObject particle_fire_fx;
	
	public AudioClip explosion_sound_fx;
	
	score_manager score_manager_s;
	
	bool on_fire;
	
	public void Awake()
	{
		my_trans=transform;
		
		player_trans = GameObject.Find("Player_sphere").transform;
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		score_manager_s = (score_manager)GameObject.Find("Player_sphere").GetComponent(typeof(score_manager));
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// relativeVelocity is the speed of the two colliders relative to each other, so a moving
		// tank and an object striking it both count.
		if(collision.relativeVelocity.magnitude>7)
		{
			if(on_fire)
				blow_up();
			else
			StartCoroutine(burn_co());
		}
	}
	
	public IEnumerator burn_co ()
	{
		on_fire=true;
		GameObject fire = (GameObject)Instantiate(particle_fire_fx,my_trans.position,Quaternion.identity);
		fire.transform.parent=my_trans;
		yield return new WaitForSeconds(3.5f);
		blow_up();
	}
	
	
	public void blow_up (){
		// Hides the mesh at once, because Destroy only removes the object at the end of the frame.
		renderer.enabled =false;
		
		GameObject.Find("Main CameraA").audio.PlayOneShot(explosion_sound_fx,10);
		
		Instantiate(particle_blow_fx, my_trans.position, Quaternion.identity);
		
		Collider[] objects_around = Physics.OverlapSphere(my_trans.position,3);
		
		for (int i=0;i<objects_around.Length;i++)
		{
			if(objects_around[i].gameObject.name=="Player_sphere")
				player_s.die(true);
			else if(objects_around[i].gameObject.tag=="breakable")
			{
				wall_block wall_block_s;
				wall_block_s = (wall_block)objects_around[i].gameObject.GetComponent(typeof(wall_block));
				wall_block_s.break_me();
			}
			else if(objects_around[i].gameObject.name=="fly_bot")
			{
				fly_bot_behave fly_s;
				fly_s = (fly_bot_behave)objects_around[i].gameObject.GetComponent(typeof(fly_bot_behave));
				fly_s.health=0;
				fly_s.die();
			}
		}
		score_manager_s.send_score(my_trans.position,100,true);
		
		Destroy(gameObject);
		
	}
	
}
