/*
 * A trigger flag that is true while the object named Player_sphere is inside this collider;
 * floor_turret reads it when sampling line of sight.
 */
using UnityEngine;
using System;

[Serializable]
public class view_cone : MonoBehaviour
{
	public bool player_inside;
	
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.name == "Player_sphere")
		{
			player_inside = true;
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if (other.name == "Player_sphere")
		{
			player_inside = false;
		}
	}
	
	public virtual void Main()
	{
	}
	
}
