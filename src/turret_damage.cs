/*
 * Lets the player damage a turret by ramming it. A collision with Player_sphere faster than 2
 * units per second costs speed times 20 health, so a hit at 3 units per second takes 60 of the
 * default 100.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class turret_damage : MonoBehaviour
{
	public float health = 100f;
	public Transform main_turret;
	public GameObject dead_prafab;
	public GameObject blow_particle;
	
	public virtual void Start()
	{
	}
	
	public virtual void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.name == "Player_sphere")
		{
			float speed = other.gameObject.rigidbody.velocity.magnitude;
			if (speed > 2)
			{
				health -= speed * 20;
				StartCoroutine(turret_die());
			}
		}
	}
	
	public virtual IEnumerator turret_die()
	{
		// This runs after every qualifying hit but does nothing until health reaches zero.
		if (health <= 0)
		{
			Instantiate(dead_prafab, main_turret.position, Quaternion.identity);
			yield return null;
			Instantiate(blow_particle, main_turret.position, Quaternion.identity);
			Destroy(main_turret.gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
	
}
