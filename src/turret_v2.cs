/*
 * Turns a turret's guns toward a patrol point or the player, raises an alarm after holding the
 * player in sight and fires volleys while the alarm lasts. Within 20 units Update turns the guns,
 * picks target and turn speed, recolours the lasers and then calls awareness, which runs the
 * spotting and losing timers from a 20 degree sight cone. Firing lives in shoot_co, and each state
 * change shows a speech comment through the comment_system on the player.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class turret_v2 : MonoBehaviour
{
	private Transform my_trans;
	private Transform target_trans;
	private Transform player_trans;
	private player_move player_s;
	private float speed = 4.0f;
	private float player_dist;
	private float player_angle;
	private float spot_timmer;
	private float cull_timmer;
	public float cull_time = 2.5f;
	private bool lasers_green;
	private bool player_spotted;
	private bool player_visible;
	private bool player_vis_init;
	public Transform guns_trans;
	public Transform patroll_trans;
	public LineRenderer[] lasers;
	public Material laser_red_material;
	public Material laser_green_material;
	public GameObject bullet_prefab;
	public Transform[] spawn_points;
	public AudioClip shoot_Fx;
	private bool shooting;
	private bool shoot_loop;
	private comment_system comment_s;
	private Transform down_comment_pos;
	public bool comment_down;
	public bool comment_left;
	private comment_one cur_comment;
	
	public virtual void Awake()
	{
		my_trans = transform;
		player_trans = GameObject.Find("Player_sphere").transform;
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		target_trans = patroll_trans;
		comment_s = (comment_system)GameObject.Find("Player_sphere").GetComponent(typeof(comment_system));
	}
	
	public virtual void Update()
	{
		player_dist = Vector3.Distance(my_trans.position, player_trans.position);
		if (player_dist <= 20)
		{
			// While the target is the player, the guns hold still whenever the player is not
			// visible.
			if (target_trans != player_trans || player_visible)
			{
				// t_pos is the target in gun space, so Atan2(x, z) is the yaw still to turn.
				// cur_angle restarts at 0 each frame, so the gun turns a fraction Time.deltaTime *
				// speed of that gap; for example, 90 degrees at speed 4 and 0.02 seconds gives 7.2
				// degrees.
				Vector3 t_pos = guns_trans.InverseTransformPoint(target_trans.position);
				float target_angle = Mathf.Atan2(t_pos.x, t_pos.z) * Mathf.Rad2Deg;
				float cur_angle = 0.0f;
				cur_angle = Mathf.LerpAngle(cur_angle, target_angle, Time.deltaTime * speed);
				guns_trans.Rotate(0, cur_angle, 0);
			}
			player_angle = Vector3.Angle((player_trans.position - my_trans.position), guns_trans.forward);
			if (player_visible || player_spotted)
			{
				target_trans = player_trans;
				speed = 6.0f;
			}
			else
			{
				target_trans = patroll_trans;
				speed = 4.0f;
			}
			if (player_spotted)
			{
				// lasers_green makes the laser material swap happen once per state change instead
				// of every frame.
				if (lasers_green)
				{
					lasers_green = false;
					foreach (LineRenderer cur_r in lasers)
					{
						cur_r.material = laser_red_material;
					}
				}
			}
			else if (!lasers_green)
			{
				lasers_green = true;
				foreach (LineRenderer cur_r in lasers)
				{
					cur_r.material = laser_green_material;
				}
			}
			awareness();
		}
		else
		{
			player_spotted = false;
			cull_timmer = 0;
			shooting = false;
			player_visible = false;
		}
	}
	
	public virtual void awareness()
	{
		if (player_spotted)
		{
			if (!shooting && player_visible)
			{
				// A loop still waiting for its next shot goes on firing instead of a second one.
				if (!shoot_loop)
				{
					StartCoroutine(shoot_co());
				}
				shooting = true;
			}
			if (!player_visible)
			{
				shooting = false;
				cull_timmer += Time.deltaTime;
			}
			else
			{
				cull_timmer = 0;
			}
			// With the default cull_time of 2.5, the alarm ends after 3.75 seconds of continuous
			// absence, since any frame in sight resets cull_timmer.
			if (cull_timmer > cull_time * 1.5f)
			{
				player_spotted = false;
				cull_timmer = 0;
				spawn_comments(2);
			}
		}
		else if (spot_timmer > cull_time)
		{
			player_spotted = true;
			spot_timmer = 0;
			spawn_comments(1);
		}
		// player_angle lies between 0 and 180 degrees, so this is a cone 20 degrees either side of
		// the gun's forward. Leaving it, or losing sight, resets spot_timmer to zero rather than
		// letting it decay.
		if (Mathf.Abs(player_angle) < 20)
		{
			if (my_static.is_it_visible(my_trans, player_trans, true))
			{
				player_visible = true;
				// The first sighting before an alarm shows an event 0 comment, and
				// player_vis_init_co keeps it from repeating for 5 seconds.
				if (!player_vis_init && !player_spotted)
				{
					player_vis_init = true;
					StartCoroutine(player_vis_init_co());
					spawn_comments(0);
				}
				if (!player_spotted)
				{
					spot_timmer += Time.deltaTime;
				}
			}
			else
			{
				player_visible = false;
				spot_timmer = 0;
			}
		}
		else
		{
			player_visible = false;
			spot_timmer = 0;
		}
	}
	
	public virtual IEnumerator player_vis_init_co()
	{
		yield return new WaitForSeconds(5f);
		player_vis_init = false;
	}
	
	public virtual IEnumerator shoot_co()
	{
		shoot_loop = true;
		while (true)
		{
			yield return new WaitForSeconds(1.2f);
			audio.PlayOneShot(shoot_Fx, 10f);
			RaycastHit hit = new RaycastHit();
			// Skips layers 2, 12, 13, 14 and 15. Player and breakable hits make the bullets follow
			// the hit object, anything else gives them the hit point, and a miss spawns no
			// bullets.
			int layerMask = ~((1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) | (1 << 2));
			if (Physics.Raycast(guns_trans.position, guns_trans.forward, out hit, Mathf.Infinity, layerMask))
			{
				Transform hit_trans = hit.transform;
				GameObject hit_go = hit_trans.gameObject;
				Vector3 hit_pos = hit.point;
				foreach (Transform b_pos in spawn_points)
				{
					GameObject cur_bullet = (GameObject)Instantiate(bullet_prefab, b_pos.position, Quaternion.identity);
					bullet_script cur_bullet_s = (bullet_script)cur_bullet.GetComponent(typeof(bullet_script));
					if (hit_go.name == "Player_sphere")
					{
						cur_bullet_s.target = hit_trans;
					}
					else if (hit_go.tag == "breakable")
					{
						cur_bullet_s.target = hit_trans;
					}
					else
					{
						cur_bullet_s.target_vec3 = hit_pos;
					}
				}
			}
			// A loop whose shooting flag was cleared during the wait still fires that shot before
			// ending.
			if (!shooting)
			{
				shoot_loop = false;
				break;
			}
		}
	}
	
	public virtual void OnCollisionEnter(Collision other)
	{
		if (other.collider.name == "Player_sphere")
		{
			// The push grows with the offset between player and turret; for example, 1.5 units of
			// offset gives a force of 750.
			other.collider.gameObject.rigidbody.AddForce((other.collider.transform.position - my_trans.position) * 500);
		}
	}
	
	public virtual void spawn_comments(int _event)
	{
		// Only one comment per turret exists at a time, so the previous one is destroyed before a
		// new one follows this turret for 4 seconds.
		if (cur_comment != null)
		{
			Destroy(cur_comment.my_go);
		}
		cur_comment = comment_s.spawn_comment(my_trans, my_trans.position, string.Empty, 4f);
		if (comment_down)
		{
			cur_comment.down = true;
		}
		if (comment_left)
		{
			cur_comment.left = true;
		}
		if (_event == 0)
		{
			// Rounding Random.Range(-0.4, 2.4) yields 0, 1 or 2, with 0 and 2 taking slightly
			// narrower ranges of 0.9 against 1.0.
			int r_text = (int)Mathf.Round(UnityEngine.Random.Range(-0.4f, 2.4f));
			if (r_text == 0)
			{
				cur_comment.texts[0].text = "  I THINK I CAN";
				cur_comment.texts[1].text = "     SEE YOU!";
			}
			else if (r_text == 1)
			{
				cur_comment.texts[0].text = " WHAT IS THAT";
				cur_comment.texts[1].text = "      THING!";
			}
			else
			{
				cur_comment.texts[0].text = " WHO IS THERE?";
				cur_comment.texts[1].text = "       HEY!";
			}
		}
		else if (_event == 1)
		{
			int r_text = (int)Mathf.Round(UnityEngine.Random.Range(-0.4f, 3.4f));
			if (r_text == 0)
			{
				cur_comment.texts[0].text = "YOU LEAVE ME";
				cur_comment.texts[1].text = "   NO CHOICE!";
			}
			else if (r_text == 1)
			{
				cur_comment.texts[0].text = "  FOUND YOU";
				cur_comment.texts[1].text = "      RUN!";
			}
			else if (r_text == 2)
			{
				cur_comment.texts[0].text = "WE MEET AGAIN!";
			}
			else
			{
				cur_comment.texts[0].text = " HOW ARE YOU";
				cur_comment.texts[1].text = "   EVEN ALIVE?";
			}
		}
		else if (_event == 2)
		{
			int r_text = (int)Mathf.Round(UnityEngine.Random.Range(-0.4f, 3.4f));
			if (r_text == 0)
			{
				cur_comment.texts[0].text = "    LOST IT!";
			}
			else if (r_text == 1)
			{
				cur_comment.texts[0].text = " IT GOT AWAY!";
			}
			else if (r_text == 2)
			{
				cur_comment.texts[0].text = "   UNTIL NEXT";
				cur_comment.texts[1].text = "      TIME!";
			}
			else
			{
				cur_comment.texts[0].text = "THAT CREATURE";
				cur_comment.texts[1].text = "   GOT AWAY!";
			}
		}
		else if (_event == 3)
		{
			int r_text = (int)Mathf.Round(UnityEngine.Random.Range(-0.4f, 1.4f));
			if (r_text == 0)
			{
				cur_comment.texts[0].text = "    HAHAHA!";
			}
			else if (r_text == 1)
			{
				cur_comment.texts[0].text = "      WE WIN";
				cur_comment.texts[1].text = "       LOL!";
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
}
