/*
 * Drives a turret that sweeps its aim back and forth, builds suspicion while it can see the player
 * and fires once that suspicion latches into a spotted state. A coroutine samples line of sight
 * into player_visible every 0.2 to 0.5 seconds, and within 40 units Update runs spotting, attack,
 * ring colour, aim angle and patrol in that order. Aim and sweep share the animator float
 * angle_mec, and gun_cull_co throttles volleys through can_shoot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class floor_turret : MonoBehaviour
{
	private Animator animator;
	private Transform my_trans;
	private Transform player_trans;
	private player_move player_s;
	private cloak_script cloak_script_s;
	public GameObject view_cone_go;
	private view_cone view_s;
	public Transform guns;
	public GameObject ring;
	private float player_angle;
	private float player_dist;
	private float spot_timmer;
	private bool player_spotted;
	private bool player_visible;
	public Material red_ring;
	public Material orange_ring;
	public Material green_ring;
	private float patrol_rot;
	public float patrol_speed = 30.0f;
	/// <summary>
	/// Starts false, so the first sweep runs toward negative angles.
	/// </summary>
	private bool reversed = false;
	private bool patrol_init;
	private float cull_timmer;
	public Transform ray_point;
	private bool can_shoot = true;
	public Transform[] bullet_spawn_pos;
	public GameObject bullet_prefab;
	private List<bullet_script> cur_bullets_s = new List<bullet_script>();
	public AudioClip shoot_fx;
	public float rate_of_fire = 0.2f;
	
	public virtual void Awake()
	{
		player_trans = GameObject.Find("Player_sphere").transform;
		can_shoot = true;
		animator = (Animator)gameObject.GetComponent(typeof(Animator));
		my_trans = transform;
		// Once detached, the guns keep their world position but no longer move with this object.
		guns.parent = null;
		view_s = (view_cone)view_cone_go.GetComponent(typeof(view_cone));
		animator.SetFloat("angle_mec", 0f);
		patrol_rot = 0;
		player_s = (player_move)player_trans.gameObject.GetComponent(typeof(player_move));
		cloak_script_s = (cloak_script)GameObject.Find("Player_sphere").GetComponent(typeof(cloak_script));
	}
	
	public virtual void Start()
	{
		StartCoroutine(is_player_visible_co());
	}
	
	public virtual void Update()
	{
		player_dist = Vector3.Distance(my_trans.position, player_trans.position);
		if (player_dist <= 40)
		{
			is_spotted();
			attack();
			set_ring_color();
			// With the player 3 units to the right of the guns, Atan2(-3, 0) gives -90 and adding
			// 180 gives 90; 3 units to the left gives 90 - 180 = -90.
			player_angle = Mathf.Atan2(guns.position.x - player_trans.position.x, guns.position.y - player_trans.position.y) * Mathf.Rad2Deg;
			if (player_trans.position.x >= guns.position.x)
			{
				player_angle += 180;
			}
			else
			{
				player_angle -= 180;
			}
			patrol();
			// && binds before ||, so aiming runs once spotted, or while visible with more than 0.8
			// seconds of suspicion.
			if (player_spotted || player_visible && spot_timmer > 0.8f)
			{
				look_at_player();
			}
		}
		else
		{
			resetAll();
		}
	}
	
	public virtual void patrol()
	{
		// Sweeping stops while the turret aims at a visible player; patrol_init is cleared then,
		// so the next sweep starts from wherever aiming left angle_mec.
		if (!(player_spotted && player_visible || player_visible && spot_timmer > 0.8f))
		{
			if (!patrol_init)
			{
				patrol_rot = animator.GetFloat("angle_mec");
				patrol_init = true;
			}
			if (reversed)
			{
				patrol_rot += (Time.deltaTime * patrol_speed);
				if (patrol_rot > 99)
				{
					reversed = false;
				}
			}
			else
			{
				patrol_rot -= (Time.deltaTime * patrol_speed);
				if (patrol_rot < -99)
				{
					reversed = true;
				}
			}
			animator.SetFloat("angle_mec", patrol_rot);
		}
		else
		{
			patrol_init = false;
		}
	}
	
	public virtual IEnumerator is_player_visible_co()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
			if (player_trans != null)
			{
				if (player_dist <= 40)
				{
					RaycastHit hit = new RaycastHit();
					int layerMask = ~((1 << 14) | (1 << 2) | (1 << 12));
					// The line starts 2 units above the turret and skips layers 2, 12 and 14. The
					// player counts as visible only if it is the first thing hit, is inside the
					// view cone trigger and has no active cloak.
					if (Physics.Linecast(my_trans.position + new Vector3(0f, 2f, 0f), player_trans.position, out hit, layerMask))
					{
						if (hit.transform.gameObject.name == "Player_sphere")
						{
							if (view_s.player_inside)
							{
								if (cloak_script_s.cloak_active)
								{
									player_visible = false;
								}
								else
								{
									player_visible = true;
								}
							}
							else
							{
								player_visible = false;
							}
						}
						else
						{
							player_visible = false;
						}
					}
					else
					{
						player_visible = false;
					}
				}
			}
		}
	}
	
	public virtual void is_spotted()
	{
		if (player_spotted)
		{
			return;
		}
		if (player_visible)
		{
			spot_timmer += Time.deltaTime;
		}
		else
		{
			spot_timmer -= Time.deltaTime;
		}
		// Suspicion decays as fast as it grows and is clamped at zero. Past 2.3 seconds of net
		// sight the turret latches spotted, and the early return then freezes the timer.
		if (spot_timmer > 2.3f)
		{
			player_spotted = true;
			spot_timmer = 0;
		}
		if (spot_timmer < 0)
		{
			spot_timmer = 0;
		}
	}
	
	public virtual void set_ring_color()
	{
		if (player_spotted)
		{
			ring.renderer.material = red_ring;
		}
		else if (player_visible)
		{
			ring.renderer.material = orange_ring;
		}
		else
		{
			ring.renderer.material = green_ring;
		}
	}
	
	public virtual void look_at_player()
	{
		if (!player_visible)
		{
			return;
		}
		// Each frame angle_mec moves a fraction Time.deltaTime * 4 of its gap to the negated
		// player angle, about 0.064 at 60 frames per second.
		animator.SetFloat("angle_mec", Mathf.Lerp(animator.GetFloat("angle_mec"), -player_angle, Time.deltaTime * 4));
	}
	
	public virtual void attack()
	{
		if (!player_spotted)
		{
			return;
		}
		if (!player_visible)
		{
			cull_timmer += Time.deltaTime;
		}
		else
		{
			cull_timmer -= Time.deltaTime;
		}
		// cull_timmer rises while the spotted player is out of sight and falls while seen; 10
		// seconds of net absence drops the spotted state.
		if (cull_timmer > 10)
		{
			resetAll();
			player_spotted = false;
			cull_timmer = 0;
		}
		if (cull_timmer < 0)
		{
			cull_timmer = 0;
		}
		shoot_ray();
	}
	
	public virtual void shoot_ray()
	{
		if (!can_shoot || !player_visible)
		{
			return;
		}
		// One bullet is spawned per spawn point before the ray decides where they go; if the ray
		// hits nothing, none of them gets a target here.
		foreach (Transform b_pos in bullet_spawn_pos)
		{
			GameObject cur_bullet = (GameObject)Instantiate(bullet_prefab, b_pos.position, b_pos.rotation);
			cur_bullets_s.Add((bullet_script)cur_bullet.GetComponent(typeof(bullet_script)));
		}
		RaycastHit hit = new RaycastHit();
		int layerMask = ~((1 << 12) | (1 << 2));
		if (Physics.Raycast(ray_point.position, ray_point.forward, out hit, Mathf.Infinity, layerMask))
		{
			Transform hit_trans = hit.transform;
			GameObject hit_go = hit_trans.gameObject;
			if (hit_go.name == "Player_sphere")
			{
				foreach (bullet_script cur_b in cur_bullets_s)
				{
					cur_b.target = hit_trans;
				}
				cur_bullets_s.Clear();
			}
			else if (hit_go.tag == "breakable")
			{
				foreach (bullet_script cur_b in cur_bullets_s)
				{
					// For breakable hits target_vec3 holds a unit direction with directional set,
					// while the last branch stores the hit point itself.
					Vector3 temp_dir = (hit.point - cur_b.my_trans.position).normalized;
					cur_b.target_vec3 = temp_dir;
					cur_b.directional = true;
				}
				cur_bullets_s.Clear();
			}
			else
			{
				foreach (bullet_script cur_b in cur_bullets_s)
				{
					cur_b.target_vec3 = hit.point;
				}
				cur_bullets_s.Clear();
			}
		}
		cur_bullets_s.Clear();
		StartCoroutine(gun_cull_co());
	}
	
	public virtual IEnumerator gun_cull_co()
	{
		can_shoot = false;
		audio.PlayOneShot(shoot_fx, 1f);
		yield return new WaitForSeconds(rate_of_fire);
		can_shoot = true;
	}
	
	public virtual void resetAll()
	{
		spot_timmer = 0;
		cull_timmer = 0;
		player_spotted = false;
	}
	
	public virtual void Main()
	{
	}
	
}
