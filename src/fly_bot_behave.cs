/*
 * Controls a flying enemy bot. Each frame it leans its animator toward its ai_agent's current
 * target, builds up awareness of the player through line of sight, and takes damage while a
 * fast-moving player sphere is touching it. Once it spots the player it switches its agent from
 * patrolling to chasing. Kamikaze bots then show a countdown comment and explode, killing nearby
 * players and bots. All damage goes through inflict_damage into die(), which adds smoke below 70
 * health and, at death, spawns a wreck, an explosion and a score popup.
 */
using UnityEngine;

public class fly_bot_behave : MonoBehaviour {
	
	private Transform my_trans;
	
	
	[HideInInspector] public int health = 100;
	
	public GameObject dead_prefab;
	public GameObject small_explosion;
	public GameObject big_explosion;
	public GameObject small_smoke;
	
	public AudioClip blow_sound;
		
	private Animator animator;
	
	private comment_one cur_comment;
	private score_manager score_manager_s;
	private ai_agent agent_s;
	private GameObject player_go;
	private Transform player_trans;
	private player_move player_s;
	private attack_script player_attack;
	private patrol patroll_s;
	
	private comment_system comment_s;
	
	public bool kamikaze;
	
	/// <summary>
	/// Seconds of countdown a kamikaze bot runs after spotting the player before it explodes.
	/// </summary>
	public float blow_timmer = 5f;
	
	private bool in_water = false;
	public GameObject spash_prefab;
	public AudioClip splash_fx;
	
	private bool player_colliding;
	private bool player_visible;
	private bool player_spotted;
	/// <summary>
	/// Rises 2 per second while the player is visible and falls 2 per second otherwise, with a
	/// floor of 0. The player is spotted above 2.7, which takes about 1.35 s of unbroken sight.
	/// </summary>
	private float spot_timmer;
	
	
	private GameObject smoke;

	// Use this for initialization
	void  Awake (){

		animator = (Animator)gameObject.GetComponent(typeof(Animator));
		
		my_trans = transform;
		agent_s = (ai_agent)gameObject.GetComponent(typeof(ai_agent));
		
		player_go = GameObject.Find("Player_sphere");
		
		if(player_go != null){ 
			comment_s = (comment_system)player_go.GetComponent(typeof(comment_system));
			score_manager_s = (score_manager)player_go.GetComponent(typeof(score_manager));
			player_s = (player_move)player_go.GetComponent(typeof(player_move));
			player_trans = player_go.transform;
			player_attack = (attack_script)player_go.GetComponent(typeof(attack_script));
		
		}
		

		patroll_s = (patrol)gameObject.GetComponent(typeof(patrol));
		
	}
	
	// Update is called once per frame
	
	void  Update (){



		lean();

		awareness_f();
		
		// Damage repeats every frame while the player keeps touching the bot, not only at impact.
		// A speed of 12 gives 2400 damage, far above the starting 100 health.
		if(player_colliding){
			
			float player_speed =  player_go.rigidbody.velocity.magnitude;
			if(player_speed>10){
				inflict_damage((int)((player_speed)*200));
			
			}
		}
	
		
	
	}
	
	void lean(){
		
		if(agent_s.cur_target == null){
		
			// 90 is the angle when the target lies neither to the right nor to the left.
			// Vector3.Angle gives 0 for a target fully to the right and 180 for one fully to the
			// left.
			animator.SetFloat("lean_value",90);
			return;
		}
		Vector3 forw =  agent_s.cur_target.position - my_trans.position;
		
		float lean_value = Vector3.Angle(forw,my_trans.right);
		// Lerp by deltaTime × 5 eases the animator value toward the new angle instead of snapping
		// to it.
		animator.SetFloat("lean_value",Mathf.Lerp(animator.GetFloat("lean_value"),lean_value,Time.deltaTime*5));
		
	}
	
	void OnCollisionEnter(Collision other) {
		
		if(other.gameObject.name == "Player_sphere")
		{
			
			player_colliding = true;
			float player_speed =  other.gameObject.rigidbody.velocity.magnitude;
			
			if(player_speed>10){
				inflict_damage((int)((player_speed)*200));
			}
		
			
		}
		
		if(other.gameObject.tag== "breakable"){
				wall_block wall_block_s = (wall_block)other.gameObject.GetComponent(typeof(wall_block));
				wall_block_s.break_me();
		}
		
		if(other.gameObject.name == "gas_tank"){
				
				gas_tank gas_tank_s = (gas_tank)other.gameObject.GetComponent(typeof(gas_tank));
				gas_tank_s.blow_up();
				
		}
		
	}
	
	void OnCollisionExit(Collision other) {
		
		if(other.gameObject.name == "Player_sphere")
			player_colliding = false;
		
	}
	
	/// <summary>
	/// Every hit on a living bot refills the player's attack power and runs die(), which also
	/// handles smoke and death checks.
	/// </summary>
	public void inflict_damage(int _damage)	{
		// Dead bots ignore further hits, so power restore and effects are not repeated.
		if(health<1)
			return;
		health-=_damage;
		player_attack.restore_power();
		die();
	}
	
	
	public void die()
	{
		
		// Removes the kamikaze countdown comment on any call, whether the hit is fatal or not.
		if(kamikaze)
			if(cur_comment != null)
				Destroy(cur_comment.my_go);
		
		// The blast sound plays on every call, including hits that do not kill.
		GameObject.Find("Main CameraA").audio.PlayOneShot(blow_sound,5);
		
		
		
		// The null check keeps smoke to one instance, parented to the bot so it follows it.
		if(health<70 && smoke == null){
			smoke = (GameObject)Instantiate(small_smoke,my_trans.position,Quaternion.identity);
			smoke.transform.parent = my_trans;
		}
		
		if(health<1){
			GameObject death_go = (GameObject)Instantiate(dead_prefab,my_trans.position,Quaternion.identity);
			
			death_sphere death_sphere_s = (death_sphere)death_go.GetComponent(typeof(death_sphere));
			// The wreck inherits 1.5 times the bot's velocity.
			death_sphere_s.set_speed(rigidbody.velocity*1.5f);
			
			
			Instantiate(small_explosion, my_trans.position, Quaternion.identity);
			
			if(smoke !=null)
				Destroy(smoke);
			
			score_manager_s.send_score(my_trans.position,100,true);
			Destroy(gameObject);
		
		}
	}
	
	public void kamikaze_blow()
	{
		// Swaps the explosion reference so the die() call below spawns the big explosion.
		small_explosion = big_explosion;
		
		Collider[] hitColliders = Physics.OverlapSphere (my_trans.position, 3);
		
		
            for (int t = 0; t < hitColliders.Length; t++) {
			
                if (hitColliders[t].gameObject.name == "Player_sphere") {
				
				player_s.die(true);
				
				} else if (hitColliders[t].gameObject.tag == "breakable") {
				
					wall_block wall_block_s =  (wall_block)hitColliders[t].gameObject.GetComponent(typeof(wall_block));
					wall_block_s.break_me();

				}
				else if (hitColliders[t].gameObject.name == "fly_bot" && hitColliders[t].gameObject != gameObject) {
				
					fly_bot_behave fly_bot_behave_s = (fly_bot_behave)hitColliders[t].gameObject.GetComponent(typeof(fly_bot_behave));
					
					fly_bot_behave_s.health = 0;
					fly_bot_behave_s.die();
					
				}
            }

		// Health is set to 0 first so that die() runs its death branch.
		health =0;
		die();
	}
	
	public void awareness_f()
	{
			
		if(player_trans == null)
			return;
			
		 if(my_static.is_it_visible(my_trans,player_trans,true))
				player_visible = true;
				
				else player_visible = false;
				
		//spot player
		if(!player_spotted){
		
				
				if(player_visible)
					spot_timmer+=Time.deltaTime*2;
					else 
					spot_timmer-=Time.deltaTime*2;
					
					if(spot_timmer<0)
						spot_timmer = 0;
						
					if(spot_timmer>2.7f){
						
						player_spotted = true;
						// Patrolling stops and the agent chases the player at speed 5.
						patroll_s.use_patroll = false;
						
						agent_s.target = player_trans;
						agent_s.move_speed = 5;
						
						if(kamikaze)
							cur_comment = comment_s.spawn_comment(my_trans,my_trans.position,"",-1);
						
						
					}

		}else{ 
		
		//after spotted player	
				if(kamikaze){
						blow_timmer-=Time.deltaTime;
						
						
						cur_comment.texts[0].text = "    DANGER   ";
						// Shows the remaining seconds rounded, so 3.4 displays as 3.
						cur_comment.texts[1].text = "      " + Mathf.Round(blow_timmer);
						
						if(blow_timmer<0)
							kamikaze_blow();
						
				}
				
				
		}
		
	}
	
	void OnTriggerEnter(Collider other){
				
			// Entering a trigger tagged "pool" spawns a splash and plays its sound.
			if(other.tag == "pool"){
				
				in_water = true;
				Instantiate(spash_prefab,my_trans.position,Quaternion.identity);
				audio.PlayOneShot(splash_fx,1);
				
				
			}
						
						
		}
		
		void OnTriggerExit(Collider other){
				
			if(other.tag == "pool"){
				
				in_water = false;
				
				
			}
						
						
		}
}
