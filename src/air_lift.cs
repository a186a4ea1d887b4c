/*
 * Pushes each rigidbody inside its trigger every frame with a force scaled by the body's mass, so
 * all bodies get the same acceleration: sideways when left or right is set, upward otherwise.
 * Bodies are added on trigger entry, except one named fly_bot, and removed on exit or once they
 * have been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class air_lift : MonoBehaviour
{
	Transform my_trans;
	
	public List<Rigidbody> rigids_inside = new List<Rigidbody>();
	
	public float force=20;
	
	player_move player_s;
	
	public bool left;
	public bool right;
	
	public void Awake()
	{
		player_s = (player_move)GameObject.Find("Player_sphere").GetComponent(typeof(player_move));
		my_trans=transform;
	}
	
	public void Update()
	{
		for(int i=0;i<rigids_inside.Count;i++)
		{
			Rigidbody body = rigids_inside[i];
			if(body == null)
			{
				rigids_inside.RemoveAt(i);
				// Steps back after RemoveAt so the element that shifted into index i is not
				// skipped.
				i--;
				continue;
			}
			
			// left is checked first, so it wins when both flags are set.
			if(left)
			{
				body.AddForce(Vector3.left*body.mass*force);
				continue;
			}
			
			if(right)
			{
				body.AddForce(-Vector3.left*body.mass*force);
				continue;
			}
			
			body.AddForce(Vector3.up*body.mass*force);
		}
		
	}
	
	public IEnumerator player_jump_co ()
	{
		for(;;)
		{
			yield return new WaitForSeconds(3);
			player_s.grounded = true;
			player_s.air_jumped =false;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.rigidbody && other.name!="fly_bot")
			rigids_inside.Add(other.rigidbody);
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(rigids_inside.Contains(other.rigidbody))
			rigids_inside.Remove(other.rigidbody);
	}
	
}
